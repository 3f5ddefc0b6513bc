/*
 * One offered job: source, destination and cargo as integer IDs, plus payment, fragility flag and
 * distance.
 */
namespace HaulageMissions
{
    public class JobOffer
    {
        public int SourceBusinessID;
        public int DestBusinessID;
        public int CargoID;
        public int Payment;
        public bool Fragile;
        public float Distance;

        public JobOffer()
        {
        }
    }
}
