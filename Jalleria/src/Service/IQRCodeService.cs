namespace Jalleria.Service
{
    public interface IQRCodeService
    {
        /// <summary>
        /// A QR code of the text as an image, each module pixelsPerModule pixels wide.
        /// </summary>
        ImageSource GenerateQRCodeImageSource(string text, int pixelsPerModule);
    }
}
