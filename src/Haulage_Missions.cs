/*
 * Runs a trucking job loop on a script timer while the player sits in one of the listed trucks.
 * The constructor reads pay and key settings and fills the Goods, Products and Businesses
 * catalogues, then OnTick does the rest. When the offer timer has run out and no job is active,
 * GenerateJobs builds three to five offers. ShowJobs draws them, and ItemChange, OnKeyDown and
 * checkGamepad move through them. AcceptJob spawns the trailer and any vehicles on it, then later
 * ticks check coupling, add fragility damage, detect arrival and pay out once the trailer is
 * uncoupled there, while Reset ends a failed job. All progress lives in shared fields such as
 * OnJob, TrailerAttached, atDestination and CurrentJob, so every method that touches them must
 * leave them consistent.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using GTA;
using GTA.Math;
using GTA.Native;
using System.Drawing;
using System.Windows.Forms;

namespace HaulageMissions
{
    public class Haulage_Missions : Script
    {
        /// <summary>
        /// Matched against the current vehicle's DisplayName on each tick. Only these models count
        /// as being in a truck, so the menu, prompts and every job step stay off in any other
        /// vehicle.
        /// </summary>
        List<string> Trucks = new List<string>() { "PACKER", "PHANTOM", "HAULER", "BARRACKS2", "DOCKTUG" };

        /// <summary>
        /// Whatever trailer the game last reported as coupled to the player's truck. It is compared
        /// with CurrentJob.Trailer to tell the job's trailer from any other, and it keeps its old
        /// value on ticks where the native reports nothing.
        /// </summary>
        Vehicle Trailer;
        /// <summary>
        /// SpecialCargo1 to SpecialCargo3 hold the vehicles carried on a flatbed or army trailer,
        /// set by CreateSpecialCargo. Only some cargo types assign the second vehicle, and only the
        /// golf caddy load assigns the third. Cleanup calls run on all three.
        /// </summary>
        Vehicle SpecialCargo1;
        Vehicle SpecialCargo2;
        Vehicle SpecialCargo3;

        /// <summary>
        /// Re-read from the game on every in-truck job tick. The identity check then sets it back
        /// to false when the coupled trailer is not the job's trailer.
        /// </summary>
        bool TrailerAttached = false;         // by default
        /// <summary>
        /// True while the offer list is open. It is forced false on leaving the truck and on
        /// accepting a job, and the toggle key flips it only while no job is active.
        /// </summary>
        bool ShowAvailableJobs = false;       // default is no available jobs interface
        /// <summary>
        /// When set, each tick runs at 10 ms and draws a tall marker at every business drop-off
        /// within 800 units of the player.
        /// </summary>
        bool Debug = false;                   // Editing / testing
        Color Colour;
        /// <summary>
        /// curItem indexes JobOffers for the highlighted row, the blips and the accept action.
        /// maxItems is the offer count from the last GenerateJobs call and sets where the highlight
        /// wraps.
        /// </summary>
        int curItem = 0;
        int maxItems = 0;
        /// <summary>
        /// Seeded from the game clock at construction. It drives the offer count, the cargo and
        /// business picks, the trailer spawn spot and the variants of carried vehicles.
        /// </summary>
        Random rnd = new Random(Game.GameTime);   // Randomise the output a bit
        /// <summary>
        /// Ring of recently offered cargo IDs, where -1 means an empty slot. UsedCargoID wraps at
        /// 6, so only the first six slots are ever written and the other seven stay -1. A cargo
        /// whose ID sits in any slot is not offered again until its slot is overwritten.
        /// </summary>
        List<int> UsedCargos = new List<int>() { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int UsedCargoID = 0;

        /// <summary>
        /// Supplier and Destination are the map blips currently shown. showBlips sets both for the
        /// highlighted offer, and AcceptJob creates a Destination blip for the accepted job. Both
        /// start null, so ClearBlips and Reset remove them inside try blocks.
        /// </summary>
        Blip Supplier;
        Blip Destination;

        /// <summary>
        /// Businesses and Goods are addressed by list position. A JobOffer stores business and
        /// cargo IDs as indexes, so inserting or reordering entries changes what every stored ID
        /// points at.
        /// </summary>
        List<Business> Businesses = new List<Business>();
        List<Good> Goods = new List<Good>();
        /// <summary>
        /// Products holds the short key strings that the business lists use. Entry n names the same
        /// cargo as Goods[n], and GenerateJobs, AcceptJob and CheckCargoErrors all rely on that
        /// alignment.
        /// </summary>
        List<string> Products = new List<string>();
        List<string> SpecialCargo = new List<string>();
        /// <summary>
        /// JobOffers is replaced as a whole by GenerateJobs. CurrentJob is one object reused for
        /// every accepted job, and AcceptJob overwrites its fields one by one.
        /// </summary>
        List<JobOffer> JobOffers = new List<JobOffer>();
        AcceptedJob CurrentJob = new AcceptedJob();

        /// <summary>
        /// Set when a job trailer is spawned and cleared once the player couples it. While it is
        /// true, the bouncing pickup marker is drawn.
        /// </summary>
        bool TrailerWaiting = false;
        bool OnJob = false;
        /// <summary>
        /// Makes the destination route switch on only once per coupling. It is cleared on arrival,
        /// on a wrong trailer and in Reset.
        /// </summary>
        bool RouteShown = false;
        /// <summary>
        /// Latched true while the coupled job trailer is within 10 units of the drop-off. Payment
        /// happens only once this flag is true and the trailer is no longer attached.
        /// </summary>
        bool atDestination = false;
        /// <summary>
        /// BusShown gates the one-time load notice. InfoShown gates the toggle hint once per entry
        /// into a truck. showFirst makes ShowJobs create blips only on the first frame after the
        /// list opens.
        /// </summary>
        bool BusShown = false;
        bool InfoShown = false;
        bool showFirst = false;

        /// <summary>
        /// zp is the pickup marker's current extra height and zd its step per tick. The sign of zd
        /// flips whenever zp leaves the band from 0 to 2.8.
        /// </summary>
        float zp = 0F;
        float zd = 0.15F;

        bool InTruck = false;     // Whether the player character is in a truck or not

        /// <summary>
        /// Scales straight-line distance into the distance used for pay. The constructor replaces
        /// it with the ini value and clamps it to the range 0.01 to 2.
        /// </summary>
        float PayMult = 0.27119166F;

        /// <summary>
        /// Game time in milliseconds after which new offers are due. Starting far below zero makes
        /// the first tick in a truck generate offers at once, and setting it to 0 after a delivery
        /// does the same.
        /// </summary>
        int oldGameTime = -3000000;

        /// <summary>
        /// Trailer health at the last check, used as the baseline for the fragility damage. It is
        /// taken from the job's trailer when it is made and moved after each adjustment.
        /// </summary>
        float OldHealth = 900;  //Just to be sure

        /// <summary>
        /// Percent damage of the delivered trailer, computed at payout. Zero marks a perfect
        /// delivery that can earn the bonus.
        /// </summary>
        float Damage = 0;

        /// <summary>
        /// Seconds counted while on a job outside a truck. It is set back to 0 on each in-truck
        /// tick before arrival, so getting back in restarts the 30-second countdown.
        /// </summary>
        int Warning = 0;
        /// <summary>
        /// Bonus percentage for a perfect delivery. Any damage drops it to 0, and it rises by one
        /// after each bonus that is actually paid.
        /// </summary>
        int Bonus = 1;         // Each consequtive perfect delivery increases the bonus

        /// <summary>
        /// Game time at which Warning next advances. This gives a one-second step no matter how
        /// often the tick runs.
        /// </summary>
        int timer_1s = 0;      // Generic 1 second timer

        // CONTROLS
        Keys NavUp;
        /// <summary>
        /// Key bindings read from the CONTROLS section in the constructor and compared with KeyCode
        /// in OnKeyDown.
        /// </summary>
        Keys NavDown;
        Keys Select;
        Keys ToggleJobs;

        /// <summary>
        /// Hooks the tick and key events, loads the settings, then builds the catalogues. The
        /// catalogues must be filled here, before the first tick, because GenerateJobs and the menu
        /// index them directly.
        /// </summary>
        public Haulage_Missions()
        {
            Tick += OnTick;
            // One second while idle. The tick body lowers this to 10 ms whenever something has to
            // be drawn on every frame.
            Interval = 1000;
            KeyDown += OnKeyDown;

            // Read the PayMult from the .ini
            PayMult = Settings.GetValue("SETTINGS", "PayMultiplier", 0.27119166F);

            // Clamp it
            if (PayMult < 0.01F) { PayMult = 0.01F; }
            // The clamps keep pay positive and bounded. An ini value of 5 becomes 2, and 0 or any
            // negative value becomes 0.01.
            if (PayMult > 2) { PayMult = 2; }
           
            // Initial Bonus
            Bonus = Settings.GetValue("SETTINGS", "InitialBonus", 1);

            // Read the MenuUp, MenuDown, Select and StartMissions keys from the .ini
            NavDown = Settings.GetValue("CONTROLS", "MenuDown", Keys.NumPad2);
            // Each key falls back to its numpad or Shift default when the ini has no entry for it.
            NavUp = Settings.GetValue("CONTROLS", "MenuUp", Keys.NumPad8);
            Select = Settings.GetValue("CONTROLS", "Select", Keys.NumPad5);
            ToggleJobs = Settings.GetValue("CONTROLS", "StartMissions", Keys.ShiftKey);

            // The goods lists and the business list are built separately. Every string in a
            // business's ProducedGoods or AcceptedGoods must match a Products entry exactly, or
            // that business never takes part in jobs for that cargo.
            InitGoods();
            InitBusinesses();
            
        }

        // INIT GOODS AND BUSINESSES
        void InitGoods()
        {

            // Special large items that are carried as vehicles on the trailer
            SpecialCargo = new List<string>() { "Tractor", "Bulldozer", "ForkLift", "Military", "Caddy" };

            //the order of things is important. NEVER change one, only add new ones to the end
            Products = new List<string>(){
                        "Medical",
                        "Food",
                        "Eggs",
                        "Goods",
                        "Logs",
                        "Oil",
                        "Glass",
                        "Electronics",
                        "Clothes",
                        "Auto",
                        "Bags",
                        "Cars",
                        "Tractor",
                        "Bulldozer",
                        "ForkLift",
                        "Military",
                        "Chemicals",
                        "Caddy"
                    };

            //                        Good Name     mult, fragile (0.01 to 1) (Per Mile and Fragility Premiums), trailer, livery
            this.Goods = new List<Good>(){new Good("Medical Supplies", 1F, 0.3F, VehicleHash.Trailers, -1),
                                          new Good("Fresh Food", 1F, 0.3F, VehicleHash.Trailers3, -1),
                                          new Good("Fresh Eggs", 0.9F, 0.9F, VehicleHash.Trailers2, 2), 
                                          new Good("Packaged Goods", 1.2F, 0.1F, VehicleHash.Trailers, -1),
                                          new Good("Logs", 1.3F, 0.0F, VehicleHash.TrailerLogs, -1),
                                          new Good("Oil", 1.4F, 0.0F, VehicleHash.Tanker, -1),
                                          new Good("Glass Wares", 1.5F, 1.0F, VehicleHash.Trailers2, 0),
                                          new Good("Electronics", 1.5F, 0.8F, VehicleHash.Trailers, -1),
                                          new Good("Clothes", 1.1F, 0.1F, VehicleHash.Trailers2, 1),
                                          new Good("Auto Parts", 1.35F, 0.2F, VehicleHash.Trailers, -1),
                                          new Good("Bags", 1.15F, 0.1F, VehicleHash.Trailers, -1),
                                          new Good("AutoMobiles", 1.65F, 0.6F, VehicleHash.Tr4, -1),
                                          new Good("Tractor", 1.9F, 0.1F, VehicleHash.TrFlat, -1),
                                          new Good("Bulldozer", 1.95F, 0.1F, VehicleHash.TrFlat, -1),
                                          new Good("ForkLift", 1.95F, 0.1F, VehicleHash.TrFlat, -1),
                                          new Good("Military Vehicles", 2.05F, 0.1F, VehicleHash.ArmyTrailer, -1),
                                          new Good("Chemicals", 2.15F, 0.21F, VehicleHash.Tanker2, -1),
                                          new Good("Golf Caddy", 2.15F, 0.15F, VehicleHash.TrFlat, -1)
            
            };
        }

        /// <summary>
        /// Each business gives a drop-off point, the product keys it supplies and takes, and the
        /// spots where its trailers spawn. A business is a job source only for keys in
        /// ProducedGoods and a destination only for keys in AcceptedGoods. DropOffLoc is both the
        /// delivery target and the point that pay distance is measured from. Every business here
        /// that produces something has at least one TrailerLocation, which AcceptJob needs because
        /// it reads entry 0 when there is only one.
        /// </summary>
        void InitBusinesses()
        {
            // Add Businesses to list - each entry - name, drop off loc, and list of produced goods, accepted good
            
            
            // Bristols Storage
            Business biz1 = new Business();
            // Produces Goods and takes Oil and Logs. Its four spawn spots give AcceptJob a random
            // choice of pickup point.
            biz1.BusinessName = "Bristols Storage";
            biz1.DropOffLoc = new Vector3(648.0782F, -2672.199F, 8.252706F);
            biz1.ProducedGoods = new List<string>() { "Goods" };
            biz1.AcceptedGoods = new List<string>() { "Oil", "Logs" };
            // Each TrailerLocation pairs a spawn point with the heading the spawned trailer faces.
            biz1.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(638.1435F, -2758.98F, 7.979458F), 308.7745F),
                        new TrailerLocation(new Vector3(631.3006F, -2748.054F, 7.763841F), 302.9723F),
                        new TrailerLocation(new Vector3(683.2299F, -2755.232F, 7.862577F), 88.76051F),
                        new TrailerLocation(new Vector3(666.7789F, -2795.203F, 7.93935F), 183.1977F)
            };
            // The order of the Add calls fixes each business's index, and the IDs stored in
            // JobOffer refer to that index.
            this.Businesses.Add(biz1);

            // Post Op (warehouse)
            Business biz2 = new Business();
            biz2.BusinessName = "Post Op";
            biz2.DropOffLoc = new Vector3(1177.929F, -3240.755F, 7.823956F);
            // Shares its name with a later entry at the docks. The two stay separate businesses
            // because jobs refer to list position, not name.
            biz2.AcceptedGoods = new List<string>() { "Goods", "Electronics" };
            biz2.ProducedGoods = new List<string>() { "Goods" };
            biz2.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(1199.316F, -3238.549F, 7.8216F), 3.771717F)
                    };
            this.Businesses.Add(biz2);

            // Liquer Market
            Business biz3 = new Business();
            biz3.BusinessName = "Liquer Market";
            biz3.DropOffLoc = new Vector3(2465.538F, 4054.3F, 39.73472F);
            biz3.AcceptedGoods = new List<string>() { "Eggs", "Food", "Goods", "Glass" };
            // Empty ProducedGoods and TrailerLocations make this a delivery-only business.
            biz3.ProducedGoods = new List<string>() {  };
            biz3.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz3);

            //Grapeseed Supermarket
            Business biz4 = new Business();
            biz4.BusinessName = "Grapeseed Supermarket";
            biz4.DropOffLoc = new Vector3(1704.1F, 4803.558F, 42.00044F);
            biz4.AcceptedGoods = new List<string>() { "Eggs", "Food", "Goods", "Glass" };
            biz4.ProducedGoods = new List<string>() { };
            biz4.TrailerLocations = new List<TrailerLocation>() {};
            this.Businesses.Add(biz4);

            //Willies Supermarket in Grapeseed
            Business biz5 = new Business();
            biz5.BusinessName = "Willies Supermarket";
            // Same DropOffLoc as the entry before it, so deliveries to either business end at one
            // point.
            biz5.DropOffLoc = new Vector3(1704.1F, 4803.558F, 42.00044F);
            biz5.AcceptedGoods = new List<string>() { "Electronics", "Eggs", "Food", "Goods", "Glass", "Bags" }; 
            biz5.ProducedGoods = new List<string>() { };
            biz5.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz5);

            //R L Hunter and Sons - Grapeseed
            Business biz6 = new Business();
            biz6.BusinessName = "RL Hunter & Sons";
            biz6.DropOffLoc = new Vector3(1937.599F, 4639.868F, 42.348F);
            biz6.ProducedGoods = new List<string>() { "Food","Eggs" };
            // Source of Food and Eggs. Its single trailer spot is the same point as its drop-off.
            biz6.AcceptedGoods = new List<string>() { "Tractor" };
            biz6.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(1937.599F, 4639.868F, 42.348F), 79.08235F)
                    };
            this.Businesses.Add(biz6);

            // Dollar Pills
            Business biz7 = new Business();
            biz7.BusinessName = "Dollar Pills";       // Business name
            biz7.DropOffLoc = new Vector3(89.62414F, -1617.718F, 31.36377F);      // Dropoff location (Vector3)
            biz7.AcceptedGoods = new List<string>() { "Eggs", "Food", "Goods" };
            biz7.ProducedGoods = new List<string>() {  };                      // list of goods produced (List<string>)
            biz7.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz7);

            // Dollar Pills
            Business biz8 = new Business();
            // Reuses a name at a different location. The offer menu can show two rows with the
            // same name that lead to different places.
            biz8.BusinessName = "Dollar Pills";       // Business name
            biz8.DropOffLoc = new Vector3(593.7751F, 2793.948F, 43.96454F);      // Dropoff location (Vector3)
            biz8.AcceptedGoods = new List<string>() { "Eggs", "Food", "Goods" };
            biz8.ProducedGoods = new List<string>() {  };                      // list of goods produced (List<string>)
            biz8.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz8);

            // Ron Gas Station
            Business biz9 = new Business();
            // Like the other fuel stations in the list, this one takes only Oil. Together they
            // give Oil the widest choice of destinations.
            biz9.BusinessName = "Ron Gas Station";
            biz9.DropOffLoc = new Vector3(169.5919F, -1557.752F, 31.13455F);
            biz9.AcceptedGoods = new List<string>() { "Oil" };                      
            biz9.ProducedGoods = new List<string>() {  };                      // list of goods produced (List<string>)
            biz9.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz9);

            // Ron Gas Station
            Business biz10 = new Business();
            biz10.BusinessName = "Ron Gas Station";
            biz10.DropOffLoc = new Vector3(814.4004F, -1037.619F, 28.39454F);
            biz10.AcceptedGoods = new List<string>() { "Oil" };                      
            biz10.ProducedGoods = new List<string>() {  };  
            biz10.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz10);

            // Ron Gas Station
            Business biz11 = new Business();
            biz11.BusinessName = "Ron Gas Station";
            biz11.DropOffLoc = new Vector3(198.9823F, 6602.573F, 33.51932F);
            biz11.AcceptedGoods = new List<string>() { "Oil" };
            biz11.ProducedGoods = new List<string>() {  };                     
            biz11.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz11);

            //Route 68 - Ron Gas Station
            Business biz12 = new Business();
            biz12.BusinessName = "Ron Gas Station";
            biz12.DropOffLoc = new Vector3(-2556.764F, 2345.943F, 34.88202F);
            biz12.AcceptedGoods = new List<string>() { "Oil" };
            biz12.ProducedGoods = new List<string>() {  };
            biz12.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz12);

            // Xero Gas Station
            Business biz13 = new Business();
            biz13.BusinessName = "Xero Gas Station";
            biz13.DropOffLoc = new Vector3(266.0038F, -1248.451F, 31.04249F);
            biz13.AcceptedGoods = new List<string>() { "Oil" };                     
            biz13.ProducedGoods = new List<string>() {  };
            biz13.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz13);

            // Xero Gas Station
            Business biz14 = new Business();
            biz14.BusinessName = "Xero Gas Station";
            biz14.DropOffLoc = new Vector3(-1048.213F, -2024.85F, 14.9741F);
            // Empty AcceptedGoods keeps this business out of every destination list, so it only
            // ever supplies Oil.
            biz14.AcceptedGoods = new List<string>() {  };                      
            biz14.ProducedGoods = new List<string>() { "Oil" };
            biz14.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-1048.213F, -2024.85F, 14.9741F), 137.5216F)
                    };
            this.Businesses.Add(biz14);

            // Xero Gas Station
            Business biz15 = new Business();
            biz15.BusinessName = "Xero Gas Station";
            biz15.DropOffLoc = new Vector3(-2079.167F, -321.9286F, 15.34071F);
            biz15.AcceptedGoods = new List<string>() { "Oil" };                      
            biz15.ProducedGoods = new List<string>() {  };  
            biz15.TrailerLocations = new List<TrailerLocation>() { };
           this.Businesses.Add(biz15);

            // Xero Gas Station
            Business biz16 = new Business();
            biz16.BusinessName = "Xero Gas Station";
            biz16.DropOffLoc = new Vector3(-96.37184F, 6423.636F, 33.28522F);
            biz16.AcceptedGoods = new List<string>() { "Oil" };                    
            biz16.ProducedGoods = new List<string>() {  };                      
            biz16.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz16);

            // Globe Oil
            Business biz17 = new Business();
            biz17.BusinessName = "Globe Oil";
            biz17.DropOffLoc = new Vector3(624.9907F, 270.6287F, 104.8927F);
            biz17.AcceptedGoods = new List<string>() { "Oil" };
            biz17.ProducedGoods = new List<string>() {  };
            biz17.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz17);

            // Globe Oil
            Business biz18 = new Business();
            biz18.BusinessName = "Globe Oil";
            biz18.DropOffLoc = new Vector3(1699.98F, 6411.82F, 34.70524F);
            biz18.AcceptedGoods = new List<string>() { "Oil" };                      
            biz18.ProducedGoods = new List<string>() {  };                     
            biz18.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz18);

            // Ron's Clothing
            Business biz19 = new Business();
            biz19.BusinessName = "Ron's Clothing";
            biz19.DropOffLoc = new Vector3(718.6802F, -983.8533F, 26.03797F);
            biz19.AcceptedGoods = new List<string>() { };
            biz19.ProducedGoods = new List<string>() { "Clothes" };
            biz19.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(718.6802F, -983.8533F, 26.03797F), 270.7913F)
                    };
            this.Businesses.Add(biz19);

            // Discount Store
            Business biz20 = new Business();
            biz20.BusinessName = "Discount Store";
            biz20.DropOffLoc = new Vector3(-1091.535F, 2694.643F, 22.23971F);
            biz20.AcceptedGoods = new List<string>() { "Clothes","Bags" };
            biz20.ProducedGoods = new List<string>() { };
            biz20.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz20);

            // LS Customs
            Business biz21 = new Business();
            biz21.BusinessName = "LS Customs";
            biz21.DropOffLoc = new Vector3(-366.56F, -128.5901F, 40.58598F);
            biz21.AcceptedGoods = new List<string>() { "Auto" };
            biz21.ProducedGoods = new List<string>() { };
            biz21.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz21);

            // LS Customs
            Business biz22 = new Business();
            biz22.BusinessName = "LS Customs";
            biz22.DropOffLoc = new Vector3(712.8126F, -1073.394F, 24.19022F);
            biz22.AcceptedGoods = new List<string>() { "Auto" };
            biz22.ProducedGoods = new List<string>() { };
            biz22.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz22);

            // LS Customs
            Business biz23 = new Business();
            biz23.BusinessName = "LS Customs";
            biz23.DropOffLoc = new Vector3(-1131.184F, -1995.029F, 14.98187F);
            biz23.AcceptedGoods = new List<string>() { "Auto" };
            biz23.ProducedGoods = new List<string>() { };
            biz23.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz23);

            // Beekers Garage
            Business biz24 = new Business();
            biz24.BusinessName = "Beekers Garage";
            biz24.DropOffLoc = new Vector3(123.2585F, 6614.337F, 33.65536F);
            biz24.AcceptedGoods = new List<string>() { "Auto" };
            biz24.ProducedGoods = new List<string>() { };
            biz24.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz24);

            // Route 66 Gas Station
            Business biz25 = new Business();
            biz25.BusinessName = "Route 66 Gas Station";
            biz25.DropOffLoc = new Vector3(1207.619F, 2665.127F, 39.68932F);
            biz25.AcceptedGoods = new List<string>() { "Auto", "Oil" };
            biz25.ProducedGoods = new List<string>() { };
            biz25.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz25);

            // Harmony Gas Station
            Business biz26 = new Business();
            biz26.BusinessName = "Harmony Gas Station";
            biz26.DropOffLoc = new Vector3(254.1588F, 2609.717F, 46.82404F);
            biz26.AcceptedGoods = new List<string>() { "Auto", "Oil", "Goods" };
            biz26.ProducedGoods = new List<string>() { };
            biz26.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz26);

            // Paleto Bay Sawmill
            Business biz27 = new Business();
            biz27.BusinessName = "Paletto Bay Sawmill";
            biz27.DropOffLoc = new Vector3(-583.8576F, 5320.161F, 72.03615F);
            // Takes Logs, whose only producers are the farm and the docks further down, and also
            // takes ForkLift.
            biz27.AcceptedGoods = new List<string>() { "Logs","ForkLift" };
            biz27.ProducedGoods = new List<string>() { };
            biz27.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz27);

            // Senora Oil Fields
            Business biz28 = new Business();
            biz28.BusinessName = "Senora Oil Fields";
            biz28.DropOffLoc = new Vector3(583.5457F, 2936.469F, 42.7859F);
            biz28.AcceptedGoods = new List<string>() {  };
            biz28.ProducedGoods = new List<string>() { "Oil" };
            biz28.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(583.5457F, 2936.469F, 42.7859F), 271.3382F)
                    };
            this.Businesses.Add(biz28);

            // Albany Autos
            Business biz29 = new Business();
            biz29.BusinessName = "Albany Autos";
            biz29.DropOffLoc = new Vector3(-44.44567F, -1677.346F, 31.21098F);
            // Cars is the key for the AutoMobiles cargo and Auto is the key for Auto Parts. A
            // business that takes one does not take the other unless both are listed.
            biz29.AcceptedGoods = new List<string>() { "Cars" };
            biz29.ProducedGoods = new List<string>() { };
            biz29.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz29);

            // LtD Gas Station
            Business biz30 = new Business();
            biz30.BusinessName = "LtD Gas Station";
            biz30.DropOffLoc = new Vector3(-69.33691F, -1749.325F, 29.67903F);
            biz30.AcceptedGoods = new List<string>() { "Oil" };
            biz30.ProducedGoods = new List<string>() { };
            biz30.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz30);

            // LtD Gas Station
            Business biz31 = new Business();
            biz31.BusinessName = "LtD Gas Station";
            biz31.DropOffLoc = new Vector3(1172.583F, -332.3608F, 70.99732F);
            biz31.AcceptedGoods = new List<string>() { "Oil" };
            biz31.ProducedGoods = new List<string>() { };
            biz31.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz31);

            // Mega Mall
            Business biz32 = new Business();
            biz32.BusinessName = "Mega Mall";
            biz32.DropOffLoc = new Vector3(42.53651F, -1736.404F, 29.56176F);
            biz32.AcceptedGoods = new List<string>() { "Goods","Food","Electronics","Bags","Clothes","Eggs" };
            biz32.ProducedGoods = new List<string>() { };
            biz32.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz32);

            // Deluxe Motors
            Business biz33 = new Business();
            biz33.BusinessName = "Deluxe Motors";
            biz33.DropOffLoc = new Vector3(-57.20349F, -1112.394F, 26.61926F);
            biz33.AcceptedGoods = new List<string>() { "Cars" };
            biz33.ProducedGoods = new List<string>() { };
            biz33.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz33);

            // Auto Exotic
            Business biz34 = new Business();
            biz34.BusinessName = "Auto Exotic";
            biz34.DropOffLoc = new Vector3(527.4227F, -179.0633F, 56.25339F);
            biz34.AcceptedGoods = new List<string>() { "Cars" };
            biz34.ProducedGoods = new List<string>() { };
            biz34.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz34);

            //Mirror Park Autos
            Business biz35 = new Business();
            biz35.BusinessName = "Mirror Park Auto";
            biz35.DropOffLoc = new Vector3(1153.039F, -767.2028F, 59.38401F);
            biz35.AcceptedGoods = new List<string>() { "Auto" };
            biz35.ProducedGoods = new List<string>() { };
            biz35.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz35);

            // Shady Tree Farm
            Business biz36 = new Business();
            biz36.BusinessName = "Shady Tree Farm";
            biz36.DropOffLoc = new Vector3(2547.411F, 4657.118F, 35.96332F);
            biz36.AcceptedGoods = new List<string>() { "Tractor", "ForkLift" };
            biz36.ProducedGoods = new List<string>() { "Logs" };
            biz36.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(2547.411F, 4657.118F, 35.96332F), 21.07263F)
                    };
            this.Businesses.Add(biz36);

            // Cluckin Bell
            Business biz37 = new Business();
            biz37.BusinessName = "Cluckin Bell";
            biz37.DropOffLoc = new Vector3(75.6039F, 6333.525F, 33.45557F);
            biz37.AcceptedGoods = new List<string>() {  };
            biz37.ProducedGoods = new List<string>() { "Food", "Eggs" };
            biz37.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(75.6039F, 6333.525F, 33.45557F), 30.33151F)
                    };
            this.Businesses.Add(biz37);

            // Helmut's Autos
            Business biz38 = new Business();
            biz38.BusinessName = "Helmuts Autos";
            biz38.DropOffLoc = new Vector3(-223.5239F, 6203.149F, 33.71261F);
            // These TrailerLocations are never read, because the business produces nothing and
            // GenerateJobs only picks producers as sources.
            biz38.AcceptedGoods = new List<string>() { "Cars" };
            biz38.ProducedGoods = new List<string>() { };
            biz38.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(75.6039F, 6333.525F, 33.45557F), 30.33151F)
                    };
            this.Businesses.Add(biz38);

            // La Mesa Tractors
            Business biz39 = new Business();
            biz39.BusinessName = "La Mesa Tractors";
            biz39.DropOffLoc = new Vector3(895.4149F, -1546.838F, 32.39182F);
            biz39.AcceptedGoods = new List<string>() { "Auto" };
            // The only producer of Bulldozer, which the track and quarry businesses accept.
            biz39.ProducedGoods = new List<string>() { "Tractor","Bulldozer" };
            biz39.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(894.5367F, -1569.851F, 31.09244F), 267.4771F)
                    };
            this.Businesses.Add(biz39);

            // Baytree Canyon Farm
            Business biz40 = new Business();
            biz40.BusinessName = "Baytree Canyon Farm";
            biz40.DropOffLoc = new Vector3(-63.09005F, 1895.969F, 197.6656F);
            biz40.AcceptedGoods = new List<string>() { "Tractor" };
            biz40.ProducedGoods = new List<string>() { };
            biz40.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz40);

            // Union Grain
            Business biz41 = new Business();
            biz41.BusinessName = "Union Grain";
            biz41.DropOffLoc = new Vector3(2033.397F, 4976.744F, 42.84659F);
            biz41.AcceptedGoods = new List<string>() { "Tractor" };
            biz41.ProducedGoods = new List<string>() { };
            biz41.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz41);

            // Earl's Mini Market
            Business biz42 = new Business();
            biz42.BusinessName = "Earls Mini Market";
            biz42.DropOffLoc = new Vector3(2683.833F, 3264.331F, 57.05975F);
            biz42.AcceptedGoods = new List<string>() { "Goods","Food","Oil" };
            biz42.ProducedGoods = new List<string>() { };
            biz42.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz42);

            // Redwood Track
            Business biz43 = new Business();
            biz43.BusinessName = "Redwood Track";
            biz43.DropOffLoc = new Vector3(1114.07F, 2130.185F, 55.20121F);
            biz43.AcceptedGoods = new List<string>() { "Bulldozer" };
            biz43.ProducedGoods = new List<string>() { };
            biz43.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz43);

            // Quarry Works
            Business biz44 = new Business();
            biz44.BusinessName = "Quarry Works";
            biz44.DropOffLoc = new Vector3(2940.873F, 2802.758F, 42.90105F);
            biz44.AcceptedGoods = new List<string>() { "Bulldozer" };
            biz44.ProducedGoods = new List<string>() { };
            biz44.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz44);

            // Fort Zacundo
            Business biz45 = new Business();
            biz45.BusinessName = "Fort Zacundo";
            biz45.DropOffLoc = new Vector3(-2337.805F, 3407.575F, 31.82777F);
            // When the naval yard below is the source of a Military job, this base is the only
            // possible destination, since the source's own index is excluded.
            biz45.AcceptedGoods = new List<string>() {"Military", "Oil" };
            biz45.ProducedGoods = new List<string>() { };
            biz45.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz45);

            // LS Naval Yard (COMBO SELLER)
            Business biz46 = new Business();
            biz46.BusinessName = "LS Naval Yard";
            biz46.DropOffLoc = new Vector3(479.9017F, -3080.637F, 8.298121F);
            biz46.AcceptedGoods = new List<string>() { "Military", "Oil", "Goods" };
            // Both produces and accepts Military. GenerateJobs skips the source's own index when
            // it lists destinations, so this business is never sent its own cargo.
            biz46.ProducedGoods = new List<string>() { "Military" };
            biz46.TrailerLocations = new List<TrailerLocation>() {new TrailerLocation(new Vector3(513.6085F, -3052.574F, 8.300006F), 2.134481F),
                                                                  new TrailerLocation(new Vector3(509.8891F, -3052.209F, 8.301886F), 359.8634F)                                                                  
                                                                  };
            
            this.Businesses.Add(biz46);

            // LS Bag Co.
            Business biz47 = new Business();
            biz47.BusinessName = "LS Bag Co.";
            biz47.DropOffLoc = new Vector3(762.1358F, -1408.228F, 26.79188F);
            biz47.AcceptedGoods = new List<string>() {  };
            // The only producer of Bags, so every Bags offer starts from this single spawn spot.
            biz47.ProducedGoods = new List<string>() { "Bags" };
            biz47.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(721.6371F, -1395.58F, 26.61594F), 88.96F)
                    };
            this.Businesses.Add(biz47);

            // La Mesa Self Storage
            Business biz48 = new Business();
            biz48.BusinessName = "La Mesa Self Storage";
            biz48.DropOffLoc = new Vector3(925.2117F, -1251.456F, 27.40671F);
            biz48.AcceptedGoods = new List<string>() { "Goods","Auto","Electronics" };
            // Produces and accepts Goods and Electronics. The same own-index rule keeps its jobs
            // going elsewhere.
            biz48.ProducedGoods = new List<string>() { "Goods","Electronics" };
            biz48.TrailerLocations = new List<TrailerLocation>() { 
                        new TrailerLocation(new Vector3(925.2117F, -1251.456F, 27.40671F),35.1004F),
                        new TrailerLocation(new Vector3(910.5811F, -1165.767F, 25.56816F), 175.2348F),
                        new TrailerLocation(new Vector3(904.5997F, -1165.798F, 25.40607F), 182.8118F),
                        new TrailerLocation(new Vector3(912.1708F, -1258.207F, 25.83543F), 33.34453F)
            };
            this.Businesses.Add(biz48);

            // Humane Labs
            Business biz49 = new Business();
            biz49.BusinessName = "Humane Labs";
            biz49.DropOffLoc = new Vector3(3533.313F, 3672.339F, 35.55693F);
            biz49.AcceptedGoods = new List<string>() { };
            // The only Chemicals producer, and LS Docks is the only Chemicals acceptor, so
            // Chemicals jobs always run between these two. These coordinates are the same literal
            // that OnTick compares against to clear the wanted level.
            biz49.ProducedGoods = new List<string>() { "Chemicals" };
            biz49.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(3533.313F, 3672.339F, 35.55693F), 78.48261F)
                    };
            this.Businesses.Add(biz49);


            // Maibatsu Motors
            Business biz50 = new Business();
            biz50.BusinessName = "Maibatsu Motors";
            biz50.DropOffLoc = new Vector3(855.8403F, -893.188F, 27.05326F);
            biz50.AcceptedGoods = new List<string>() { "Auto" };
            biz50.ProducedGoods = new List<string>() { "Cars" };
            biz50.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(873.0745F, -944.8773F, 27.94226F), 3.111515F)
                    };
            this.Businesses.Add(biz50);

            // Gallivanter Motors
            Business biz51 = new Business();
            biz51.BusinessName = "Gallivanter Motors";
            biz51.DropOffLoc = new Vector3(-61.63944F, 87.79507F, 75.30418F);
            biz51.AcceptedGoods = new List<string>() { "Cars" };
            biz51.ProducedGoods = new List<string>() { };
            biz51.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz51);

            // Davis Hospital
            Business biz52 = new Business();
            biz52.BusinessName = "Davis Hospital";
            biz52.DropOffLoc = new Vector3(321.6847F, -1451.771F, 31.62378F);
            // One of five Medical acceptors. The three Medical producers are all dock or shipping
            // businesses.
            biz52.AcceptedGoods = new List<string>() { "Medical" };
            biz52.ProducedGoods = new List<string>() { };
            biz52.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz52);

            // Sandy Shores Medical
            Business biz53 = new Business();
            biz53.BusinessName = "Sandy Shores Medical";
            biz53.DropOffLoc = new Vector3(1820.126F, 3697.043F, 35.66268F);
            biz53.AcceptedGoods = new List<string>() { "Medical" };
            biz53.ProducedGoods = new List<string>() { };
            biz53.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz53);

            // St Fiacres Medical
            Business biz54 = new Business();
            biz54.BusinessName = "St. Fiacres Medical";
            biz54.DropOffLoc = new Vector3(1144.229F, -1488.686F, 36.49626F);
            biz54.AcceptedGoods = new List<string>() { "Medical" };
            biz54.ProducedGoods = new List<string>() { };
            biz54.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz54);

            // Piswasser Factory
            Business biz55 = new Business();
            biz55.BusinessName = "Piswasser Factory";
            biz55.DropOffLoc = new Vector3(836.3569F, -1934.771F, 30.77538F);
            biz55.AcceptedGoods = new List<string>() {  };
            // Glass comes from this factory or from the two dock suppliers.
            biz55.ProducedGoods = new List<string>() { "Glass" };
            biz55.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(836.3569F, -1934.771F, 30.77538F), 175.8116F)
                    };
            this.Businesses.Add(biz55);

            // LS Golf Course
            Business biz56 = new Business();
            biz56.BusinessName = "LS Golf Course";
            biz56.DropOffLoc = new Vector3(-1381.38F, 87.75098F, 55.86843F);
            // The only destination for the golf caddy cargo.
            biz56.AcceptedGoods = new List<string>() { "Caddy" };
            biz56.ProducedGoods = new List<string>() { };
            biz56.TrailerLocations = new List<TrailerLocation>() { };
            this.Businesses.Add(biz56);

            // Reds Machine Supplies
            Business biz57 = new Business();
            biz57.BusinessName = "Reds Machine Sup.";
            biz57.DropOffLoc = new Vector3(-159.1733F, 6268.018F, 33.36655F);
            biz57.AcceptedGoods = new List<string>() { "Auto" };
            biz57.ProducedGoods = new List<string>() { "ForkLift", "Tractor" };
            biz57.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-159.1733F, 6268.018F, 33.36655F), 49.88811F)
                    };
            this.Businesses.Add(biz57);

            // LS Docks
            Business biz58 = new Business();
            biz58.BusinessName = "LS Docks";
            biz58.DropOffLoc = new Vector3(1215.999F, -2968.133F, 7.689325F);
            biz58.AcceptedGoods = new List<string>() { "Chemicals", "Goods","Food","Bags","Glass","Electronics","Clothes","Tractor" };
            // Supplies most product keys, so it is the likeliest source. Its ten spawn spots
            // spread its trailers out.
            biz58.ProducedGoods = new List<string>() { "Medical", "Oil", "Logs", "Goods","Food","Electronics","Glass","Clothes","Auto","Cars","ForkLift"
                                                        , "Military", "Caddy"};
            biz58.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(949.5132F, -3130.211F, 7.703418F), 357.5108F),
                        new TrailerLocation(new Vector3(957.7236F, -3129.472F, 7.702445F), 0.09371104F),
                        new TrailerLocation(new Vector3(965.9162F, -3130.011F, 7.704039F), 358.5989F),
                        new TrailerLocation(new Vector3(969.2697F, -3154.685F, 7.495922F), 181.9306F),
                        new TrailerLocation(new Vector3(1062.588F, -3209.102F, 7.758755F), 179.832F),
                        new TrailerLocation(new Vector3(1049.929F, -3208.347F, 7.525956F), 181.8446F),
                        new TrailerLocation(new Vector3(1038.324F, -3209.115F, 7.71377F), 179.6234F),
                        new TrailerLocation(new Vector3(993.712F, -3209.519F, 7.562426F), 179.8412F),
                        new TrailerLocation(new Vector3(932.4781F, -3185.637F, 7.562964F), 4.268788F),
                        new TrailerLocation(new Vector3(1021.935F, -3209.382F, 7.680724F), 179.5532F)
                    };
            this.Businesses.Add(biz58);

            // Bilgeco Shipping
            Business biz59 = new Business();
            biz59.BusinessName = "Bilgeco Shipping";
            biz59.DropOffLoc = new Vector3(-1109.085F, -2184.054F, 15.08718F);
            biz59.ProducedGoods = new List<string>() { "Medical", "Goods", "Food", "Electronics", "Glass", "Clothes", "Auto" };
            biz59.AcceptedGoods = new List<string>() { "Oil", "Electronics", "Glass", "Goods" };
            biz59.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-1133.332F, -2227.418F, 15.00888F), 332.5682F),
                        new TrailerLocation(new Vector3(-1190.853F, -2160.722F, 13.27987F), 135.9346F)
                    };
            this.Businesses.Add(biz59);

            // JetSam
            Business biz60 = new Business();
            biz60.BusinessName = "JetSam";
            biz60.DropOffLoc = new Vector3(-744.5418F, -2599.681F, 15.64279F);
            biz60.AcceptedGoods = new List<string>() { "Medical", "Goods", "Food", "Electronics" };
            biz60.ProducedGoods = new List<string>() { "Goods", "Electronics" };
            biz60.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-833.2219F, -2659.469F, 15.67423F), 239.9033F),
                        new TrailerLocation(new Vector3(-796.1819F, -2680.722F, 15.67288F), 59.7703F)
                    };
            this.Businesses.Add(biz60);

            // Murrieta Oilfield
            Business biz61 = new Business();
            biz61.BusinessName = "Murrieta Oilfield";
            biz61.DropOffLoc = new Vector3(1443.891F, -1723.342F, 69.49853F);
            biz61.AcceptedGoods = new List<string>() {  };
            biz61.ProducedGoods = new List<string>() { "Oil" };
            biz61.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(1443.891F, -1723.342F, 69.49853F), 353.6592F)
                    };
            this.Businesses.Add(biz61);

            // LS Marina
            Business biz62 = new Business();
            biz62.BusinessName = "LS Marina";
            biz62.DropOffLoc = new Vector3(-406.3216F, -2641.772F, 7.87887F);
            biz62.AcceptedGoods = new List<string>() { "Medical", "Goods", "Food", "Electronics","Auto" };
            biz62.ProducedGoods = new List<string>() { "Oil", "Clothes", "Electronics","Auto" };
            biz62.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-384.0352F, -2738.49F, 8.255318F), 50.45129F),
                        new TrailerLocation(new Vector3(-431.2561F, -2713.508F, 8.224931F), 229.8686F),
                        new TrailerLocation(new Vector3(-350.7441F, -2619.013F, 8.222621F), 45.45944F),
                        new TrailerLocation(new Vector3(-257.7327F, -2498.603F, 7.863741F), 227.4095F)
                    };
            this.Businesses.Add(biz62);

            // Post Op Docks
            Business biz63 = new Business();
            biz63.BusinessName = "Post Op";
            biz63.DropOffLoc = new Vector3(-484.0484F, -2906.007F, 8.224422F);
            biz63.AcceptedGoods = new List<string>() { "Goods", "Electronics" };
            // A second Post Op entry with its own drop-off and four spawn spots.
            biz63.ProducedGoods = new List<string>() { "Goods", "Auto","Medical" };
            biz63.TrailerLocations = new List<TrailerLocation>{
                        new TrailerLocation(new Vector3(-405.6067F, -2797.202F, 8.224713F), 314.4777F),
                        new TrailerLocation(new Vector3(-410.7843F, -2791.669F, 8.223687F), 314.1622F),
                        new TrailerLocation(new Vector3(-557.6956F, -2826.735F, 7.864117F), 297.2177F),
                        new TrailerLocation(new Vector3(-550.0676F, -2840.948F, 8.223825F), 297.0491F)
                    };
            this.Businesses.Add(biz63);
        }

        // MAIN
        void OnTick(object sender, EventArgs e)
        {
            // Debug mode runs at 10 ms and draws the nearby business markers on each tick.
            if (Debug) { Interval = 10; checkBusinesses(Game.Player.Character.Position); }
            // Runs once: it waits two seconds inside the tick, then reports the catalogue sizes.
            if (!BusShown) { Wait(2000); UI.Notify("Haulage Missions Loaded\n" + Businesses.Count + " Businesses\n" + Goods.Count + " Cargos"); BusShown = true; }

            // Is player in truck?
            InTruck = Game.Player.Character.IsInVehicle() && Trucks.Contains(Game.Player.Character.CurrentVehicle.DisplayName);

            // InTruck was just set from the model list. Everything job-related runs only in this
            // branch, and leaving the truck falls through to the countdown in the else branch.
            if (InTruck)
            {

                // Only if in truck, if you get out, item resets
                var vehicle = Game.Player.Character.CurrentVehicle;

                // The hint appears once per entry into a truck, and only while no job is active.
                if (!InfoShown)
                {
                    if (!OnJob) { GTAV_Functions.GTAVFunctions.DisplayHelpTextThisFrame("Press ~y~[SHIFT]~w~ Key to Toggle Haulage Missions"); }
                    InfoShown = true;
                }
                //
                //   CREATE THE DELIVERIES
                // 
                if (Game.GameTime > oldGameTime && !OnJob)
                {
                    // Runs when the offer timer has passed and no job is active, so offers never
                    // change under an accepted job. GenerateJobs pushes the timer forward and
                    // resets the highlight.
                    GenerateJobs();

                    GTAV_Functions.GTAVFunctions.Notify("New Haulage Contracts are available.", "~b~Dispatch", "~h~~y~Haulage News", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);

                    // have to do this again for it to become clear.
                    ClearBlips();
                }

                // While the list is open, the tick drops to 10 ms so that the box and text, which
                // last one frame, stay on screen. Closing the list clears showFirst so the next
                // opening recreates blips, and removes offer blips on each tick unless a job is
                // active.
                if (ShowAvailableJobs)
                {
                    Interval = 10;
                    ShowJobs();
                }
                else { showFirst = false; if (!OnJob) { ClearBlips(); } }

                //
                //  TRAILER STUFF GOES HERE
                //
                if (OnJob && !TrailerAttached)
                {
                    // The alignment test below folds the heading difference into -180 to 180. A
                    // truck at 350 and a trailer at 10 give (350 - 10 + 540) % 360 - 180 = -20,
                    // which is within 70, so the prompt shows; headings 100 apart would not.
                    // Adding 540 keeps the left side of % non-negative for headings from 0 to 360.
                    float tHead = CurrentJob.Trailer.Heading;
                    Vector3 tPos = CurrentJob.Trailer.Position;

                    // Only show prompt if the truck and the trailer are within 'X' units
                    if (vehicle.IsInRangeOf(tPos, 13))
                    {
                        // and if you are aligned with the trailer
                        if (Math.Abs((vehicle.Heading - tHead + 540) % 360 - 180) < 70) // give as much leeway as possible
                        {
                            // Returns this result on the HelpText bar
                            GTAV_Functions.GTAVFunctions.DisplayHelpTextThisFrame("Press ~INPUT_VEH_HEADLIGHT~ to Attach Trailer");

                            // If the input was just pressed
                            if (GTAV_Functions.GTAVFunctions.Gampad(GTAV_Functions.GameControl.INPUT_VEH_HEADLIGHT, GTAV_Functions.ControlState.WasDownThisFrame))
                            {
                                // Pressing the headlight control couples the truck to the job
                                // trailer directly. The attachment check on the next tick then
                                // picks it up.
                                Function.Call(Hash.ATTACH_VEHICLE_TO_TRAILER, vehicle, CurrentJob.Trailer, 13f);
                            }
                        }
                    }
                }
                // Draws a cone that bobs over the pickup spot until the job trailer is coupled.
                if (OnJob && TrailerWaiting)
                {
                    Interval = 10;             // Speed it up 
                    // The cone sits 3.7 units above the spawn point, plus the current bob offset.
                    float newZ = CurrentJob.PickupLocation.Z + 3.7F + zp;
                    World.DrawMarker(MarkerType.UpsideDownCone ,new Vector3(CurrentJob.PickupLocation.X, CurrentJob.PickupLocation.Y, newZ), new Vector3(90,90,0), new Vector3(0,0,0), new Vector3(3F, 3F, 3F), Color.LimeGreen);
                    zp = zp + zd;
                    // Bob trace: zp climbs by 0.15 per tick until it passes 2.8 at 2.85, then zd
                    // turns negative and zp falls until it drops below 0 at -0.15. The cone
                    // therefore moves between about -0.15 and 2.85 above its base.
                    if ((zp > 2.8F) | (zp < 0)) { zd = zd * -1; }
                }
                //    Arrived At Destination?
                if (OnJob && !atDestination)
                {
                    // Holding Warning at 0 while in the truck before arrival is what resets the
                    // leave-the-truck countdown.
                    Warning = 0;
                    if (TrailerAttached)
                    {
                        // Trailer health is shown as a percentage of its MaxHealth.
                        float cargoHealth = 100F * CurrentJob.Trailer.Health / CurrentJob.Trailer.MaxHealth;
                        // Colour bands: 100% is white, 50 up to just under 100 is yellow, and
                        // under 50 is red. For example, health 620 out of 1000 reads 62.0% and
                        // shows yellow.
                        Colour = Color.White;
                        if (cargoHealth < 100 && cargoHealth > 49.9) { Colour = Color.Yellow; }
                        if (cargoHealth < 50) { Colour = Color.Red; }
                        GTAV_Functions.GTAVFunctions.DrawText("Cargo Health: " + string.Format("{0:0.0}", cargoHealth) + "%", 0.005F, 0.005F, Colour, 0.38F, false, GTA.Font.Pricedown);
                    }
                    // Only show marker if the truck and the dropoff are within 'X' units
                    if (TrailerAttached && World.GetDistance(vehicle.Position, CurrentJob.DropOffLocation) < 200)
                    {
                        Interval = 10;             // Speed it up 
                        // Drawn only while coupled and within 200 units. The cylinder is placed
                        // 3.7 units below the stored drop-off point.
                        World.DrawMarker(MarkerType.VerticalCylinder, new Vector3(CurrentJob.DropOffLocation.X, CurrentJob.DropOffLocation.Y, CurrentJob.DropOffLocation.Z - 3.7F), new Vector3(0,0,0), new Vector3(0,0,0), new Vector3(3f, 3f, 3.5f), Color.Goldenrod);
                    }
                }
                // STUFF THAT IS ALWAYS ON WHEN ON JOB
                if (OnJob)
                {
                    // When either end of the job is the site at these coordinates, coming within
                    // 150 units of it clears the wanted level on every 10 ms tick.
                    if ((CurrentJob.PickupLocation == new Vector3(3533.313F, 3672.339F, 35.55693F)) || (CurrentJob.DropOffLocation == new Vector3(3533.313F, 3672.339F, 35.55693F)))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3533.313F, 3672.339F, 35.55693F)) < 150)
                        {
                            Interval = 10; // close to the labs
                            Game.Player.WantedLevel = 0;
                        }
                    }

                    // Check to see if the player is connected to a trailer
                    TrailerAttached = Function.Call<bool>(Hash.IS_VEHICLE_ATTACHED_TO_TRAILER, vehicle);
                    // Attachment is re-read from the game on every tick, so uncoupling, including
                    // at the drop-off, shows up on the next tick.
                    if (TrailerAttached)
                    { 
                        // Player is attached to something, possible the correct trailer?
                        OutputArgument outTrailer = new OutputArgument();
                        // The native fills outTrailer only when it returns true. Otherwise Trailer
                        // keeps the vehicle from an earlier tick.
                        if (Function.Call<bool>(Hash.GET_VEHICLE_TRAILER_VEHICLE, vehicle, outTrailer))
                        {
                            Trailer = outTrailer.GetResult<Vehicle>();
                        }

                        // Check if this is the current trailer
                        if (Trailer != null)
                        {
                            // Only the job's own trailer moves the job forward. Any other coupled
                            // trailer is treated as not attached.
                            if (Trailer == CurrentJob.Trailer)
                            {
                                TrailerWaiting = false;
                                // Removing the trailer's blip and turning on the destination route
                                // once marks the switch from pickup to delivery.
                                CurrentJob.Trailer.CurrentBlip.Remove();

                                if (!RouteShown) { Destination.ShowRoute = true; RouteShown = true; }

                                // AND IF THE TRAILER IS DAMAGED
                                float tHealth = CurrentJob.Trailer.Health;
                                // The game has already taken (OldHealth - tHealth) off the
                                // trailer. This takes a further fraction of that loss equal to the
                                // cargo's fragility, so a load with 1.0 fragility loses health
                                // twice as fast. OldHealth then moves to the adjusted health, so
                                // each loss is counted once.
                                if (OldHealth > tHealth)
                                {
                                    // Apply the fragility of the load
                                    float damage = (OldHealth - tHealth) * CurrentJob.Fragility;
                                    // Trace with fragility 0.9: OldHealth is 1000 and the game has
                                    // taken the trailer to 960, so damage = 40 * 0.9 = 36. Health
                                    // is set to 924 and OldHealth becomes 924. With fragility 0
                                    // the health is written back unchanged.
                                    CurrentJob.Trailer.Health = Convert.ToInt32(Math.Round(tHealth - damage));
                                    tHealth = CurrentJob.Trailer.Health;
                                    OldHealth = tHealth;
                                }

                                // If you are at the destination
                                if (vehicle.IsInRangeOf(CurrentJob.DropOffLocation, 10))
                                {
                                    // Arrival is judged with the trailer still coupled. The help
                                    // text asks the player to uncouple, and payment waits until
                                    // the attachment check comes back false. RouteShown is cleared
                                    // so that coupling again later shows the route again.
                                    Interval = 10;
                                    GTAV_Functions.GTAVFunctions.DisplayHelpTextThisFrame("Press ~INPUT_VEH_HEADLIGHT~ to Uncouple Trailer");
                                    atDestination = true; RouteShown = false;
                                }
                                else // No good going somewhere else
                                {
                                    // Driving back out of the 10-unit range cancels the arrival
                                    // latch.
                                    atDestination = false;
                                }
                            }
                            else // Wrong trailer
                            {
                                RouteShown = false;
                                // With the flag cleared, the next tick shows neither the
                                // cargo-health readout nor the drop-off marker for a wrong
                                // trailer.
                                TrailerAttached = false;
                            }
                        }
                    }

                    // Check that the goods are not destroyed
                    if (CurrentJob.Trailer.Health <= 0)
                    {
                        // Notify and Reset
                        GTAV_Functions.GTAVFunctions.Notify("~r~The cargo was completely destroyed.\n~y~You should drive more carefully next time.", "~b~Dispatch", "~h~Cargo Destroyed", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);
                        // Reset clears OnJob and atDestination, so the payout block below is
                        // skipped in this same tick.
                        Reset();
                    }

                    if (atDestination && !TrailerAttached)
                    {
                        // He's here !
                        ClearBlips();

                        // Check Health
                        int tHealth = CurrentJob.Trailer.Health;
                        // Payout: Damage is the percent of MaxHealth lost, worked out with
                        // whole-number division. MaxHealth 1000 and health 875 give 875 / 10 = 87,
                        // so Damage is 13 and a $3000 job loses $390 and pays $2610.
                        int penaltyAmount = 0;
                        int bonusAmount = 0;
                        Damage = 0;
                        if (tHealth < CurrentJob.Trailer.MaxHealth)
                        {
                            // Reset Bonus for subsequent perfect deliveries
                            Bonus = 0;
                            // Any damage at all wipes the bonus streak before the percentage is
                            // taken.
                            Damage = 100 - (tHealth / (CurrentJob.Trailer.MaxHealth / 100));
                            penaltyAmount = Convert.ToInt32((CurrentJob.Payment) * (Damage / 100));
                        }
                        // calculate adjusted payment
                        int correctPayment = CurrentJob.Payment - penaltyAmount;

                        // create strings
                        string nText = "~w~Delivery Complete.\n~g~Payment: $" + CurrentJob.Payment;
                        // The bonus applies only to a perfect delivery. A streak at 0 restarts at
                        // 1, and the bonus is that percent of the payment in whole dollars. So
                        // $250 at 1% pays $2, while any payment under $100 at 1% pays 0 and the
                        // streak does not grow.
                        if (Damage > 0) { nText = nText + "\n~r~" + Damage + "% Damage Costs: $" + penaltyAmount; }
                        else { if (Bonus == 0) { Bonus = 1; }; bonusAmount = (correctPayment * Bonus) /100; }

                        GTAV_Functions.GTAVFunctions.Notify(nText, "~b~Dispatch", "~h~Job Done", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_TREE, true, true);

                        // Dole out the cash with coin noises.
                        Wait(2000);
                        // Base pay is added after a two-second pause that runs inside the tick.
                        Game.Player.Money = Game.Player.Money + correctPayment;
                        Game.PlaySound("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");

                        // Give out bonus with coin noises.
                        if (bonusAmount > 0)
                        {
                            // The bonus notice reports the percentage used, before it is
                            // increased.
                            nText = "~y~" + Bonus + "% Bonus for Perfect Delivery\n$" + bonusAmount;
                            GTAV_Functions.GTAVFunctions.Notify(nText, "~b~Dispatch", "~h~Bonus", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);
                            // The streak grows only when a bonus was actually paid.
                            Bonus++;
                            Wait(2000);
                            Game.Player.Money = Game.Player.Money + bonusAmount;
                            Game.PlaySound("LOCAL_PLYR_CASH_COUNTER_COMPLETE", "DLC_HEISTS_GENERAL_FRONTEND_SOUNDS");
                        }

                        // REVERT ON JOB TO FALSE
                        OnJob = false;
                    
                        // The delivered trailer is made undriveable and released from script
                        // ownership.
                        CurrentJob.Trailer.IsDriveable = false;

                        CurrentJob.Trailer.MarkAsNoLongerNeeded();

                        // Remove Specialcargo (if its there)
                        try
                        {
                            // A null SpecialCargo field throws and ends the block, so later
                            // entries are skipped. The catch absorbs that exception.
                            SpecialCargo1.MarkAsNoLongerNeeded();
                            SpecialCargo2.MarkAsNoLongerNeeded();
                            SpecialCargo3.MarkAsNoLongerNeeded();
                        }
                        catch
                        {
                            // Severed relationships exist anyway
                        }

                        // ZERO BASED BOOLS ALL CLEAN AGAIN
                        atDestination = false;
                        // Back to the one-second interval now that nothing needs drawing on every
                        // frame.
                        Interval = 1000;

                        // Autosave after each job
                        Game.DoAutoSave();

                        // Setting the offer timer to 0 below makes the next tick in a truck
                        // generate new offers, because game time is already above it.
                        Wait(2000);

                        // So new contracts are generated straight away
                        oldGameTime = 0;
                    }
                }
            }
            else // not in truck
            {
                // Leaving the truck closes the list and re-arms the hint for the next entry.
                ShowAvailableJobs = false;
                InfoShown = false;
                if (OnJob)
                {
                    // t is computed before Warning advances, so the subtitle counts 30, 29 and on
                    // down. The job is abandoned on the tick where t reaches 0, about 30 seconds
                    // after leaving.
                    int t = 30 - Warning;
                    string colour = "~y~";
                    // timer_1s moves Warning forward once per second of game time, however often
                    // the tick runs.
                    if (timer_1s <= Game.GameTime)
                    {
                        Warning++;
                        timer_1s = Game.GameTime + 1000;
                        // In the last ten seconds a warning sound plays on each step and the
                        // number turns red.
                        if (t < 11)
                        {
                            Game.PlaySound("10_SEC_WARNING", "HUD_MINI_GAME_SOUNDSET");
                        }
                    }
                    if (t < 11) { colour = "~r~"; }
                    UI.ShowSubtitle("You have " + colour + t + "~w~ secs to return to your truck");
                    if (t <= 0)
                    {
                        GTAV_Functions.GTAVFunctions.Notify("I guess you don't really need the money.", "~b~Dispatch", "~h~Job Abandoned", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);
                        // Reset drops the job, and Warning is cleared so a later job starts with a
                        // fresh countdown.
                        Reset();
                        Warning = 0;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Debug helper: draws a tall, thin red cylinder at every business drop-off within 800
        /// units of the given position. It is called on each tick while Debug is set.
        /// </summary>
        void checkBusinesses(Vector3 position)
        {
            // Check to see if the player is in range of any businesses.  
            foreach (Business busi in Businesses)
            {
                if (position.DistanceTo(busi.DropOffLoc) < 800f)
                {
                    World.DrawMarker(MarkerType.VerticalCylinder, new Vector3(busi.DropOffLoc.X, busi.DropOffLoc.Y, busi.DropOffLoc.Z - 2.5F), new Vector3(), new Vector3(), new Vector3(1.0f, 1.0f, 63.5f), Color.DarkRed);
                }
            }
        }


        /// <summary>
        /// Abandons the current job. It clears the blips and the job flags first, then removes the
        /// blips and releases the trailer and carried vehicles. The flag changes sit outside the
        /// try block so they happen even when a null blip or vehicle stops the cleanup partway;
        /// inside the block, the first failing call skips everything after it.
        /// </summary>
        void Reset()
        {
            ClearBlips();
            OnJob = false;
            atDestination = false;
            RouteShown = false; 

            // Release special cargo and all that jazz 
            try
            {
                Supplier.Remove();
                Destination.Remove();
                CurrentJob.Trailer.CurrentBlip.Remove();
                CurrentJob.Trailer.MarkAsNoLongerNeeded();
                SpecialCargo1.MarkAsNoLongerNeeded();
                SpecialCargo2.MarkAsNoLongerNeeded();
                SpecialCargo3.MarkAsNoLongerNeeded();
            }
            catch
            {
                // Severed relationships exist anyway
            }

        }


        /// <summary>
        /// The toggle key opens or closes the offer list only when no job is active and the player
        /// is in a truck. During a job it re-sends the job summary and shows a route to either the
        /// Destination or the Supplier blip, depending on coupling. The navigation and select keys
        /// act only while the list is open.
        /// </summary>
        void OnKeyDown (object sender, KeyEventArgs e)
        {
            // Toggle Shortcut Key
            if (e.KeyCode == ToggleJobs)
            {
                if (!OnJob && InTruck)
                {
                    ShowAvailableJobs = !ShowAvailableJobs;
                    ClearBlips();
                }
                // During a job the toggle key no longer opens the list. It re-sends the summary
                // that AcceptJob stored.
                if (OnJob)
                {
                    // Repeat the current job
                    GTAV_Functions.GTAVFunctions.Notify(CurrentJob.JobInfo, "~b~Dispatch", "~y~~h~Current Job", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);
                    // Destination is null only before any offer or job has created one. The route
                    // goes to Destination when coupled and to Supplier otherwise.
                    if (Destination != null) // incase of blip removal being stubborn
                    {
                        // Show Blips
                        if (TrailerAttached) { Destination.ShowRoute = true; }
                        else { Supplier.ShowRoute = true; }
                    }
                }
            }

            // Up moves the highlight back one row and down moves it forward one; ItemChange wraps
            // both.
            if ((e.KeyCode == NavUp) && ShowAvailableJobs) { ItemChange(-1); }
            if ((e.KeyCode == NavDown) && ShowAvailableJobs) { ItemChange(1); }
            // Select accepts whichever offer is highlighted.
            if ((e.KeyCode == Select) && ShowAvailableJobs) { AcceptJob(curItem); }
        }

        /// <summary>
        /// Turns offer jobID into the active job. It builds the summary text, picks a spawn spot,
        /// fills CurrentJob, spawns and marks the trailer, loads carried vehicles when needed and
        /// sets the destination blip. jobID must index JobOffers. OnJob and TrailerWaiting are set
        /// last, so the tick starts tracking only once the trailer and blips exist.
        /// </summary>
        void AcceptJob(int jobID)
        {
            string infoText = "~g~Cargo: ~y~" + Goods[JobOffers[jobID].CargoID].Product;
            infoText = infoText + "\n~g~From: ~y~" + Businesses[JobOffers[jobID].SourceBusinessID].BusinessName;
            infoText = infoText + "\n~g~To: ~y~" + Businesses[JobOffers[jobID].DestBusinessID].BusinessName;
            infoText = infoText + "\n~g~Pay: ~y~$" + JobOffers[jobID].Payment;

            // Kept so the toggle key can repeat it during the job.
            CurrentJob.JobInfo = infoText;

            // Display more job details
            UI.ShowSubtitle("~y~Go and collect the trailer from ~g~~h~" + Businesses[JobOffers[jobID].SourceBusinessID].BusinessName);

            // Random source loc
            int rLoc = 0;
            // With one spawn spot rLoc stays 0. With more, rnd.Next picks any of them, for example
            // 0 to 3 for four spots.
            if (Businesses[JobOffers[jobID].SourceBusinessID].TrailerLocations.Count > 1)
            {
                rLoc = rnd.Next(0, Businesses[JobOffers[jobID].SourceBusinessID].TrailerLocations.Count);
            }

            //Accept Job, store job details
            CurrentJob.PickupLocation = Businesses[JobOffers[jobID].SourceBusinessID].TrailerLocations[rLoc].Location;
            CurrentJob.Heading = Businesses[JobOffers[jobID].SourceBusinessID].TrailerLocations[rLoc].Heading;
            CurrentJob.DropOffLocation = Businesses[JobOffers[jobID].DestBusinessID].DropOffLoc;
            CurrentJob.Payment = JobOffers[jobID].Payment;
            // Fragility is copied so the tick can scale trailer damage without looking the cargo
            // up again.
            CurrentJob.Fragility = Goods[JobOffers[jobID].CargoID].Fragility;

            // Remove any car currently at the pickup location.
            Vehicle old = World.GetClosestVehicle(CurrentJob.PickupLocation, 3f);
            // Deletes the closest vehicle within 3 units of the pickup so the trailer does not
            // spawn into it. A failed delete is ignored.
            if (old != null)
            {
                try
                {
                    old.Delete();
                }
                catch
                {
                    // nada i guess
                }
            }

            // Create Trailer and Configure it.
            CurrentJob.Trailer = World.CreateVehicle(Goods[JobOffers[jobID].CargoID].Trailer, CurrentJob.PickupLocation, CurrentJob.Heading);
            // OldHealth starts at the new trailer's health, so only damage taken after spawning is
            // scaled by fragility.
            OldHealth = CurrentJob.Trailer.Health;
            CurrentJob.Trailer.AddBlip().Sprite = BlipSprite.GarbageTruck;
            // The trailer's blip carries a route so the player can find the pickup.
            CurrentJob.Trailer.CurrentBlip.ShowRoute = true;

            int livery = Goods[JobOffers[jobID].CargoID].Livery;

            // A livery of -1 leaves the trailer's default appearance.
            if (livery > -1) { CurrentJob.Trailer.Livery = livery; }

            // Products[cargoID] is checked against SpecialCargo because both lists use the same
            // key strings. Only the five keys in SpecialCargo get vehicles on the trailer.
            GTAV_Functions.GTAVFunctions.SetBlipName(CurrentJob.Trailer.CurrentBlip, Goods[JobOffers[jobID].CargoID].Product);

            // if you are getting specialcargo - create and attach them
            if (SpecialCargo.Contains(Products[JobOffers[jobID].CargoID])) { CreateSpecialCargo(Products[JobOffers[jobID].CargoID]); }

            // Remove Blips
            ShowAvailableJobs = false;
            GTAV_Functions.GTAVFunctions.Notify(infoText, "~b~Dispatch", "~y~~h~Current Job", GTAV_Functions.CHAR.NOTSET, GTAV_Functions.IconType.FESTIVE_SURPRISE, true, true);
            // Offer blips are cleared before the job's own Destination blip is created, so the new
            // blip is not removed along with them.
            ClearBlips();

            // Set Destination Blip
            Destination = World.CreateBlip(CurrentJob.DropOffLocation);
            // The destination blip's route is switched on later, once the job trailer is coupled.
            Destination.Sprite = BlipSprite.Crosshair2;
            Destination.Color = BlipColor.Green;
            GTAV_Functions.GTAVFunctions.SetBlipName(Destination, Businesses[JobOffers[jobID].DestBusinessID].BusinessName);

            // Begin Trucking 
            OnJob = true;
            // From here on the tick draws the pickup cone and watches for coupling.
            TrailerWaiting = true;
        }

        /// <summary>
        /// Spawns the vehicles carried on the trailer for the given cargo key and attaches them
        /// along the trailer's length, which is the second number of each offset. rnd.Next(1, 10)
        /// yields 1 to 9, so a test of &lt; 7 is true six times in nine. Where a second vehicle may
        /// be added, SpecialCargo1 is attached last because its offset, agap, is known only after
        /// that choice. A key outside the five cases creates nothing.
        /// </summary>
        void CreateSpecialCargo(string cargo)
        {
            float agap = 0.0F;
            switch (cargo)
            {
                case "Tractor":
                    agap = 0.0F;
                    SpecialCargo1 = World.CreateVehicle("tractor2", CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    // Two tractors six times in nine, placed at +2.6 and -2.6; otherwise one
                    // tractor in the centre.
                    if (rnd.Next(1, 10) < 7)
                    {
                        agap = 2.6F;
                        SpecialCargo2 = World.CreateVehicle("tractor2", CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                        SpecialCargo2.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, -agap, 1.6f), new Vector3(0f, 0f, 0f));
                    }
                    SpecialCargo1.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, agap, 1.6f), new Vector3(0f, 0f, 0f));
                    break;
                case "Bulldozer":
                    // One bulldozer, set 0.7 back from the trailer's centre.
                    SpecialCargo1 = World.CreateVehicle(VehicleHash.Bulldozer, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1f)));
                    SpecialCargo1.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, -0.7f, 0.99f), new Vector3(0f, 0f, 0f));
                    break;
                case "ForkLift":
                    agap = 0.0F;
                    SpecialCargo1 = World.CreateVehicle("forklift", CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    // Two forklifts seven times in nine, at +2.8 and -2.8; otherwise one in the
                    // centre.
                    if (rnd.Next(1, 10) < 8)
                    {
                        agap = 2.8F; 
                        SpecialCargo2 = World.CreateVehicle("forklift", CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                        SpecialCargo2.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, -agap, 0.85f), new Vector3(0f, 0f, 0f));
                    }
                    SpecialCargo1.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, agap, 0.85f), new Vector3(0f, 0f, 0f));
                    break;
                case "Military":
                    agap = 0.0F;
                    float ahigh = 0.0F;
                    // Five times in nine this spawns a single Barracks3 at height -0.455.
                    // Otherwise it spawns Crusaders at -0.655, two of them at +3 and -3 seven
                    // times in nine.
                    if (rnd.Next(1, 10) < 6)
                    {
                        SpecialCargo1 = World.CreateVehicle(VehicleHash.Barracks3, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                        ahigh = -0.455F;
                    }
                    else
                    {
                        ahigh = -0.655F;
                        if (rnd.Next(1, 10) < 8)
                        {
                            agap = 3F;
                            SpecialCargo2 = World.CreateVehicle(VehicleHash.Crusader, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                            SpecialCargo2.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, -agap, ahigh), new Vector3(0f, 0f, 0f));
                        }
                        SpecialCargo1 = World.CreateVehicle(VehicleHash.Crusader, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    }
                    SpecialCargo1.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, agap, ahigh), new Vector3(0f, 0f, 0f));
                    break;
                case "Caddy":
                    // Three caddies at -3.5, 0 and +3.5 along the trailer.
                    agap = 3.5F;
                    SpecialCargo1 = World.CreateVehicle(VehicleHash.Caddy, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    SpecialCargo2 = World.CreateVehicle(VehicleHash.Caddy, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    SpecialCargo2.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, -agap, 0.795f), new Vector3(0f, 0f, 0f));
                    SpecialCargo3 = World.CreateVehicle(VehicleHash.Caddy, CurrentJob.Trailer.GetOffsetInWorldCoords(new Vector3(0f, 0f, 1.7f)));
                    SpecialCargo3.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, 0f, 0.795f), new Vector3(0f, 0f, 0f));
                    SpecialCargo1.AttachTo(CurrentJob.Trailer, 0, new Vector3(0f, agap, 0.795f), new Vector3(0f, 0f, 0f));
                    break;
            }
        }

        /// <summary>
        /// Moves the highlight by v and wraps it. With four offers, 3 + 1 becomes 0 and 0 - 1
        /// becomes 3. It then redraws the supplier and destination blips for the new row.
        /// </summary>
        void ItemChange(int v)
        {
            // Navigate the job list
            ClearBlips();
            curItem = curItem + v;

            if (curItem > maxItems-1 ) { curItem = 0; }
            if (curItem < 0) { curItem = maxItems-1; }

            // Set Blips and show route lines
            showBlips();
        }
        /// <summary>
        /// Removes the supplier and destination blips. Either may be null before one has been made,
        /// and the exception then ends the block; a null Supplier also leaves Destination in place.
        /// </summary>
        void ClearBlips()
        {
            try
            {
                Supplier.Remove();
                Destination.Remove();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Places blips for the highlighted offer: the supplier blip at the source business's
        /// drop-off point with a route, and the destination blip without one. It reads
        /// JobOffers[curItem], so offers must already exist.
        /// </summary>
        void showBlips()
        {
            // Clearing first keeps only one pair of offer blips on the map.
            ClearBlips();

            // Set Supplier Blip and show route lines
            Supplier = World.CreateBlip(Businesses[JobOffers[curItem].SourceBusinessID].DropOffLoc);
            Supplier.Sprite = BlipSprite.ArmsTraffickingGround;
            Supplier.Color = BlipColor.Blue;
            Supplier.ShowRoute = true;

            GTAV_Functions.GTAVFunctions.SetBlipName(Supplier, Businesses[JobOffers[curItem].SourceBusinessID].BusinessName);

            // Set Destination Blip
            Destination = World.CreateBlip(Businesses[JobOffers[curItem].DestBusinessID].DropOffLoc);
            Destination.Sprite = BlipSprite.Crosshair2;
            Destination.Color = BlipColor.Green;

            GTAV_Functions.GTAVFunctions.SetBlipName(Destination, Businesses[JobOffers[curItem].DestBusinessID].BusinessName);
        }

        /// <summary>
        /// Draws the offer box for one frame and polls the gamepad. It is called on every 10 ms
        /// tick while the list is open. Rows are laid out in screen fractions: headers at 0.35,
        /// then rows from 0.4 downward in steps of 0.045.
        /// </summary>
        void ShowJobs()
        {
            if (!showFirst)
            {
                showBlips();
                showFirst = true;
            }

            // Show ontop of the HUD
            float boxX = 0.5F;
            float boxY = 0.5F;
            // The title sits 0.23 above the box centre, at 0.27.
            float hdrY = boxY - 0.23F;     // Size of box and location

            float boxW = 0.55F;
            // The box is a rectangle centred at 0.5, 0.5 with width 0.55 and height 0.46 in screen
            // fractions, filled with the RGBA values that follow.
            float boxH = 0.46F;

            // BOX
            Function.Call(Hash.DRAW_RECT, boxX, boxY, boxW, boxH, 10, 20, 220, 200);

            // TITLE
            Colour = Color.YellowGreen;
            GTAV_Functions.GTAVFunctions.DrawText("Haulage Jobs", boxX, hdrY, Colour, 1.4F, true, GTA.Font.HouseScript);

            // HEADERS 
            float rY = boxY - 0.15F;
            float xCargo = boxX - 0.25F;
            float xSupp = boxX - 0.14F;
            float xDest = boxX + 0.014F;
            float xPay = boxX + 0.18F;
            // JobDetails draws with the shared Colour field, so Colour must be set before each
            // group of calls.
            Colour = Color.LightSalmon;
            JobDetails("Cargo", xCargo, rY, 0.7F);
            JobDetails("Supplier", xSupp, rY, 0.7F);
            JobDetails("Destination", xDest, rY, 0.7F);
            JobDetails("Payment", xPay, rY, 0.7F) ;

            // DETAILS
            // Share the X with the headers
            rY = 0.4F;
            int p = 0;
            // Rows follow JobOffers order, which matches the curItem indexes.
            foreach (JobOffer Job in JobOffers)
            {
                // Details - highlight chosen
                Colour = Color.White;
                float curSize = 0.7F;
                // The highlighted row is drawn in yellow and the rest in white.
                if (p == curItem)
                {
                    Colour = Color.Yellow;
                }
                JobDetails(Goods[Job.CargoID].Product, xCargo, rY, curSize);
                JobDetails(Businesses[Job.SourceBusinessID].BusinessName, xSupp, rY, curSize);
                JobDetails(Businesses[Job.DestBusinessID].BusinessName, xDest, rY, curSize);
                JobDetails("$" + Job.Payment, xPay, rY, curSize);
                p++;
                // Row p sits at 0.4 + p * 0.045, and the highlight box below is centred 0.022
                // lower. Row 2, for example, has its text at 0.49 and its box at 0.512.
                rY = 0.4F + (p * 0.045F);
            }

            // Highlight selected item with a slightly lighter box
            Function.Call(Hash.DRAW_RECT, boxX, 0.422F + (curItem * 0.045F), boxW - 0.01F, 0.05F , 20, 40, 50, 200);                  // 0.045 means 1 line spacing
            
            // Check Gamepad Navigation
            checkGamepad();
        }

        /// <summary>
        /// Gamepad navigation for the open list. Control 27 is disabled so the game does not act on
        /// its press, and its just-pressed state is read through the disabled-control native to
        /// move the highlight up. The character wheel control moves down, and the enter control
        /// accepts the highlighted offer.
        /// </summary>
        void checkGamepad()
        {
            // Disable control 27 so it can be used to scroll the list
            Function.Call(Hash.DISABLE_CONTROL_ACTION, 0, 27 , true);

            // Scroll the Jobs
            if (GTAV_Functions.GTAVFunctions.Gampad(GTAV_Functions.GameControl.INPUT_CHARACTER_WHEEL, GTAV_Functions.ControlState.WasDownThisFrame)) { ItemChange(1); }
            if (Function.Call<bool>(Hash.IS_DISABLED_CONTROL_JUST_PRESSED, 0, 27)) { ItemChange(-1); }

            // Accept Job
            if (GTAV_Functions.GTAVFunctions.Gampad(GTAV_Functions.GameControl.INPUT_ENTER, GTAV_Functions.ControlState.WasDownThisFrame)) { AcceptJob(curItem); }
        }

        /// <summary>
        /// Draws one cell of the table in the current Colour with a fixed font.
        /// </summary>
        void JobDetails(string str, float X, float Y, float Scale = 0.7F)
        {
            GTAV_Functions.GTAVFunctions.DrawText(str, X, Y, Colour, Scale, false, GTA.Font.ChaletComprimeCologne);
        }

        /// <summary>
        /// Builds three to five offers, from rnd.Next(3, 6). Each offer gets a cargo not offered
        /// recently, a random producer as source and a random other business that accepts the cargo
        /// as destination. Pay grows with the straight-line distance between the two drop-off
        /// points. The method expects every chosen cargo to have at least one producer and one
        /// acceptor other than that producer.
        /// </summary>
        void GenerateJobs()
        {
            // The highlight returns to the first row of the new batch.
            curItem = 0;
            maxItems = rnd.Next(3, 6);
            // The next batch is due 300000 ms of game time from now.
            oldGameTime = Game.GameTime +  300000;          // 5 mins

            // Old offers are dropped. An accepted job is unaffected, because AcceptJob copied
            // everything it needs into CurrentJob.
            JobOffers = new List<JobOffer>();

            // Cargos already offered in this batch
            List<int> newRoutes = new List<int>();

            // Loop for the max number of jobs
            for (int jobCount= 0; jobCount < maxItems; jobCount++)
            {
                // For Each CARGO - Create a List of Business IDs containing a produced goods in itself
                List<int> BusIDSource = new List<int>();
                // Source and destination candidates are rebuilt for each offer as business
                // indexes.
                List<int> BusIDDest = new List<int>();
                int Bid = 0;

                // Select a cargo that was not used recently
                int cargoID = rnd.Next(0, Goods.Count);

                // Redraws until the cargo is in neither this batch nor the recent ring. The ring
                // holds at most six IDs and this batch's picks are already among them, so at least
                // twelve of the eighteen cargos stay available.
                while ((newRoutes.Contains(cargoID)) | (UsedCargos.Contains(cargoID)))
                {
                    cargoID = rnd.Next(0, Goods.Count);
                }

                UsedCargos[UsedCargoID] = cargoID;
                // The ring index wraps at 6, so the last six picks are remembered across batches.
                // A batch of five followed by a batch of three overwrites only the first two picks
                // of the earlier batch.
                UsedCargoID++;

                // Max of 6 memory load
                if (UsedCargoID== 6 ) { UsedCargoID = 0; }

                newRoutes.Add(cargoID);
                Good gd = Goods[cargoID];
                // cName is the key string used in business lists, taken from the same index in
                // Products.
                string cName = Products[cargoID];

                foreach (Business businessSrc in Businesses)
                {
                    // Bid counts list positions, so each producing business is recorded by its
                    // index.
                    if (businessSrc.ProducedGoods.Contains(cName)) { BusIDSource.Add(Bid); }
                    Bid++;
                }

                // Randomise the order a little more
                int i = 0;
                if (BusIDSource.Count > 0) 
                {
                    // i picks one producer at random.
                    i = rnd.Next(0, BusIDSource.Count);
                }
               
                // For Each CARGO - Create a List of Business IDs containing it in its acceptedgoods
                Bid = 0;
                foreach (Business businessDest in Businesses)
                {
                    // The chosen source's own index is skipped, so a business that both makes and
                    // takes a cargo never ships to itself.
                    if (businessDest.AcceptedGoods.Contains(cName) && Bid != BusIDSource[i]) { BusIDDest.Add(Bid); }
                    Bid++;
                }

                int j = 0;
                // j picks one acceptor at random.
                if (BusIDDest.Count > 0) { j = rnd.Next(0, BusIDDest.Count); }
                
                // Create a valid JobModel with a random source (BusIDSource) and random destination (BusIDDest)
                JobOffer newJob = new JobOffer();
                newJob.CargoID = cargoID;
                newJob.DestBusinessID = BusIDDest[j];
                newJob.SourceBusinessID = BusIDSource[i];
                // Fragile marks any cargo whose fragility is above 0.7.
                newJob.Fragile = gd.Fragility > 0.7;

                // Calculate Money
                Vector3 sourceDist = Businesses[BusIDSource[i]].DropOffLoc;
                Vector3 destDist = Businesses[BusIDDest[j]].DropOffLoc;
                // World.GetDistance measures straight-line distance between the two drop-off
                // points, not road distance.
                float dist = World.GetDistance(sourceDist, destDist);

                // Pay trace with PayMult 0.5 and drop-offs 2000 units apart: Distance = 1000. A
                // cargo with PricePerMile 1.5 and fragility 1.0 gets pay = 1500 and fragilPay =
                // 1500, so Payment = 3000. Fragility 0 adds nothing.
                newJob.Distance = (dist * PayMult);
                int pay = Convert.ToInt32(Math.Round(gd.PricePerMile * newJob.Distance));
                int fragilPay = Convert.ToInt32(Math.Round(gd.Fragility * pay));
                newJob.Payment = pay + fragilPay;

                //Add to JobOffers list
                JobOffers.Add(newJob);
            }
        }

        /// <summary>
        /// Appends one line to TruckingLocations.txt in the scripts folder, relative to the working
        /// directory, and creates the file if it does not exist. The notice is shown before
        /// writing, so it appears even when the write then fails and an error notice follows.
        /// </summary>
        void SaveNewLocation(string newloc)
        {
            UI.Notify("New Location Added");
            StreamWriter sw = null;

            try
            {
                sw = new StreamWriter(".\\scripts\\TruckingLocations.txt", true);
                sw.WriteLine(newloc);
                sw.Close();
            }
            catch (Exception ex)
            {
                UI.Notify("Error: " + ex.Message);
            }
            finally
            {
                sw = null;
            }
        }

        /// <summary>
        /// For each product key, counts the businesses that produce it and that accept it. It posts
        /// a header notice with the alert count, then one notice for each key that has no producer
        /// or no acceptor. Goods is looked up by the key's index in Products, so the two lists must
        /// stay aligned.
        /// </summary>
        void CheckCargoErrors()
        {
            List<string> Alerts = new List<string>();
            int i;
            foreach (string prod in Products) 
            {
                i = 0;
                int j = 0;
                foreach (Business biz in Businesses)
                {
                    // i counts producers of prod and j counts acceptors.
                    if (biz.ProducedGoods.Contains(prod)) { i++; }
                    if (biz.AcceptedGoods.Contains(prod)) { j++; }
                }

                if (i==0) { Alerts.Add(Goods[Products.IndexOf(prod)].Product + " has no trailer suppliers"); }
                if (j == 0) { Alerts.Add(Goods[Products.IndexOf(prod)].Product + " has no trailer recipients"); }
            }

            // contents starts the header text: a yellow "No " when there are no alerts, otherwise
            // red followed by the alert count.
            string contents = Alerts.Count == 0 ? "~y~No " : "~r~" + Alerts.Count;
            GTA.UI.Notify(contents + "Haulage Errors Found");
            if (Alerts.Count > 0)
            {
                foreach (string alertMsg in Alerts)
                {
                    GTA.UI.Notify("~r~~h~ERROR\n~y~" + alertMsg);
                }
            }

        }

        // Clean up when the script unloads
        protected override void Dispose(bool disposing)
        {
            // Only runs on an explicit dispose. If any of these is null the rest are skipped.
            if (disposing)
            {
                // Deletes the trailer and carried vehicles rather than releasing them, so they
                // leave the world when the script unloads.
                try
                {
                    Supplier.Remove();
                    Destination.Remove();
                    CurrentJob.Trailer.Delete();
                    SpecialCargo1.Delete();
                    SpecialCargo2.Delete();
                    SpecialCargo3.Delete();
                }
                catch
                {
                    // Severed relationships exist anyway
                }
            }
        }
    }
}
