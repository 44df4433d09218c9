/*
 * Holds one carousel image string set at construction; later changes to Image raise no
 * notification.
 */
namespace Jalleria.Models.CybeRo
{
    public class CarouselModel
    {
        public CarouselModel(string imageString)
        {
            Image = imageString;
        }

        private string _image;

        public string Image
        {
            get => _image;
            set
            {
                _image = value;
            }
        }
    }
}
