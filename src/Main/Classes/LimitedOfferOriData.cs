using System.Collections.Generic;

public class LimitedOfferOriData
{
    public int ID;                      // index in BillingManager.LTO_ID
    public string name;
    public int time;                    // seconds the offer lasts
    public float price;                 // shown as "$0.00"
    public List<string> item_types = new List<string>();     // BoxDropType of each item
    public List<BoxDropType> itemTypes = new List<BoxDropType>();
    public List<int> item_IDs = new List<int>();
    public List<int> item_nums = new List<int>();
    public int trade_gem;               // gems given instead of an item the player owns already
}
