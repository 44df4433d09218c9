/*
 * Implements IMiddlewareApiService with only an empty parameterless constructor and no members of
 * its own.
 */
using Jalleria.Service;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Jalleria.Dto.Airports;
using static System.Net.WebRequestMethods;

namespace Jalleria.Service.Impl
{
    internal class MiddlewareApiService : IMiddlewareApiService
    {
        public MiddlewareApiService()
        {
           
        }
    }
}
