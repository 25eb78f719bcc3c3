using System;

namespace AltaZa.Util
{
    /// <summary>
    /// Longitude: east-west position of a place on earth (+ value means 'east'; - value means 'west')
    /// Latitude: north-south position of a place on earth (+ value means 'north'; - value means 'south')
    /// </summary>
    public class GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
        public GeoCoordinate(int latitudeDegrees,
                             int latitudeMinutes,
                             Double latitudeSeconds,
                             int longitudeDegrees,
                             int longitudeMinutes,
                             Double longitudeSeconds)
        {
            Latitude = DegreesMinutesSeconds2DecimalDegrees(latitudeDegrees, latitudeMinutes, latitudeSeconds);
            Longitude = DegreesMinutesSeconds2DecimalDegrees(longitudeDegrees, longitudeMinutes, longitudeSeconds);
        }

        static double DegreesMinutesSeconds2DecimalDegrees(int degrees, int minutes, double seconds)
        {
            // Minutes and seconds are added, not signed. For example, (-10, 30, 0) gives -9.5, not
            // -10.5, so a negative coordinate needs negative components throughout.
            return degrees + ((minutes / 60.0) + (seconds / 3600));
        }

        public Double Latitude { get; private set; }
        public Double Longitude { get; private set; }
    }
}
