using Microsoft.Maui.Devices.Sensors;

namespace Jalleria.Common
{
    /// <summary>
    /// A point on the map; distances between points are in kilometres.
    /// </summary>
    public class Coordinates
    {
        public Coordinates(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public double DistanceTo(Coordinates other)
        {
            return Location.CalculateDistance(Latitude, Longitude, other.Latitude, other.Longitude, DistanceUnits.Kilometers);
        }

        /// <summary>
        /// Under one kilometre the distance reads in whole metres, e.g. 0.35 gives "350 m";
        /// otherwise in kilometres with one decimal, e.g. 2.46 gives "2.5 km".
        /// </summary>
        public static string DistanceDescription(double distance)
        {
            return distance < 1 ? $"{Math.Round(distance * 1000)} m" : $"{distance:0.0} km";
        }
    }
}
