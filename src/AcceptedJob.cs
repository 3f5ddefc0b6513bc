/*
 * Holds one accepted haul's details: pickup and drop-off points, payment, trailer vehicle, heading
 * and fragility.
 */
using GTA;
using GTA.Math;

namespace HaulageMissions
{
    public class AcceptedJob
    {
        public string JobInfo;
        public Vector3 PickupLocation;
        public Vector3 DropOffLocation;
        public int Payment;
        public Vehicle Trailer;
        public float Heading;
        public float Fragility;

        public AcceptedJob()
        {
        }
    }
}
