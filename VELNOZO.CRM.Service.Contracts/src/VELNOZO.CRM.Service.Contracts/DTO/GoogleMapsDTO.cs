using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>Google geocode answer (JSON keys as property names), read by MeetingsController.ConverterToUTC.</summary>
    public class RootObject
    {
        /// <summary>
        /// Is null if the JSON has no results key, and empty when the address has no match. Check
        /// both before reading the first item.
        /// </summary>
        public List<Result> results { get; set; }
    }

    public class Result
    {
        public Geometry geometry { get; set; }
    }

    public class Geometry
    {
        public Location location { get; set; }
    }

    public class Location
    {
        /// <summary>
        /// Degrees as double; lat is north-south and lng is east-west.
        /// </summary>
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>Google time-zone answer (JSON keys as property names).</summary>
    public class TimeZoneWrapper
    {
        public string timeZoneId { get; set; }
        /// <summary>
        /// Offsets from UTC in seconds; local time is UTC plus rawOffset plus dstOffset. rawOffset
        /// -18000 with dstOffset 3600 gives -14400, i.e. UTC-4.
        /// </summary>
        public int dstOffset { get; set; }
        public int rawOffset { get; set; }
    }
}
