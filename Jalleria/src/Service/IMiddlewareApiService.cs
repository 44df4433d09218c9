namespace Jalleria.Service
{
    public interface IMiddlewareApiService
    {
    }
}
