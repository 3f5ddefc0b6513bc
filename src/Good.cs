/*
 * Describes a kind of cargo by its price per mile, fragility, trailer model and livery; Goods
 * wraps a single Good.
 */
using GTA;
using GTA.Native;
using GTA.Math;

namespace HaulageMissions
{
    public class Good
    {
        public string Product;
        public float PricePerMile;
        public float Fragility;
        public VehicleHash Trailer;
        public int Livery;



        public Good() { }
        /// <summary>
        /// When no livery is passed, -1 is stored.
        /// </summary>
        public Good(string product, float pricePerMile, float fragility, VehicleHash trailer, int livery = -1)
        {
            Product = product;
            PricePerMile = pricePerMile;
            Fragility = fragility;
            Trailer = trailer;
            Livery = livery;
        }
    }

    public class Goods
    {
        public Good good;

        /// <summary>
        /// Leaves good null until it is assigned.
        /// </summary>
        public Goods()
        {
        }
    }
}
