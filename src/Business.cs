/*
 * Describes businesses as plain data: a name, a drop-off point, lists of goods produced and
 * accepted, and the spots where trailers can stand.
 */
using GTA;
using System.Collections.Generic;
using GTA.Math;

namespace HaulageMissions
{
    /// <summary>
    /// A trailer spot is a position paired with the heading a trailer faces there.
    /// </summary>
    public class TrailerLocation
    {
        public Vector3 Location;
        public float Heading;
        public TrailerLocation(Vector3 location, float heading)
        {
            Location = location;
            Heading = heading;
        }
    }
    public class Business
    {
        public string BusinessName;
        public Vector3 DropOffLoc;
        public List<string> ProducedGoods;
        public List<string> AcceptedGoods;
        public List<TrailerLocation> TrailerLocations;

        /// <summary>
        /// Leaves every list null and the drop-off point zeroed until the fields are set.
        /// </summary>
        public Business() { }
        /// <summary>
        /// The lists are stored by reference, so later changes to the caller's lists show through
        /// this business.
        /// </summary>
        public Business(string businessName, Vector3 dropOffLoc, List<string> producedGoods, List<string> acceptedGoods, List<TrailerLocation> trailerLocations)
        {
            BusinessName = businessName;
            DropOffLoc = dropOffLoc;
            ProducedGoods = producedGoods;
            AcceptedGoods = acceptedGoods;
            TrailerLocations = trailerLocations;
        }
    }
}
