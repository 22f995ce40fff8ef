/*
 * Keeps the list of purchasable models as an ArrayList of Hashtables with needToBuy, productId and
 * price, stored under the "shoppingItems" key of ELNETROUserDefaults. When no list is stored, the
 * first construction builds one and writes it to disk. It holds a free entry at index 0, followed
 * by one entry per product known to ELNETROPurchases. Purchase, restore and win flows change these
 * item tables in place, then store the list and synchronize again, so a model index is its
 * position in the list.
 */
using System.Collections;
using UnityEngine;

public class ShoppingArray
{	
    static private ShoppingArray _instance = null;
    private ArrayList shoppingItems;

	static public ShoppingArray Instance
    {
        get { 
            // The first access builds the instance, which reads user defaults and may query
            // ELNETROPurchases.
            if (_instance == null)
            {
                _instance = new ShoppingArray();
            }

            return _instance;                
        }
    }

    public ShoppingArray()
    {
        shoppingItems = new ArrayList();

		ELNETROUserDefaults ud = ELNETROUserDefaults.standardUserDefaults;
		bool cacheNeeded = false;

        if (ud.objectForKey("shoppingItems") == null)
        {
            // Index 0 is owned from the start and has an empty product id and price.
            Hashtable item = new Hashtable
            {
                { "needToBuy", false },
                { "productId", string.Empty },
                { "price", string.Empty }
            };
            shoppingItems.Add(item);

            // purchaseArr and priceArr are read with the same index, so priceArr must hold at
            // least as many entries.
            for (int i = 0; i < ELNETROPurchases.Instance.purchaseArr.Count; ++i)
            {
                
                item = new Hashtable
                {
                    { "needToBuy", true },
                    { "productId", ELNETROPurchases.Instance.purchaseArr[i] },
                    { "price", ELNETROPurchases.Instance.priceArr[i] }
                };
                shoppingItems.Add(item);
            }

            cacheNeeded = true;
			// The list object itself is stored, so later in-place edits to its items show up in
			// user defaults before the next synchronize.
			ud.setObjectForKey("shoppingItems", shoppingItems);
        }
        else
        {
            // The as cast yields null if the stored value is not an ArrayList.
            shoppingItems = ud.objectForKey("shoppingItems") as ArrayList;
        }

        if (cacheNeeded)
        {
            ud.synchronize();
        }
    }

    /// <summary>
    /// For each fetched purchase, the price of the first item with the same productId is
    /// overwritten, and ids with no match are skipped. The list is then saved to disk.
    /// </summary>
    void ChachedPurchasesInfo(ArrayList purchasesArr)
    {
        foreach(Hashtable purchase in purchasesArr)
        {
            string id = (string)purchase["productId"];
            string price = (string)purchase["price"];

            foreach (Hashtable hs in shoppingItems)
            {
                string id2 = (string)hs["productId"];

                if (id2 == id)
                {
                    hs["price"] = price;
                    break;
                }
            }
        }

        ELNETROUserDefaults ud = ELNETROUserDefaults.standardUserDefaults;
        ud.setObjectForKey("shoppingItems", shoppingItems);
        ud.synchronize();
    }

    public void GetProductData()
    {
        // A failed fetch leaves the cached prices unchanged and reports nothing.
        ELNETROPurchases.Instance.GetProductData((bool result, ArrayList purchInfo) => {
            if (result == true)
            {
                ChachedPurchasesInfo(purchInfo);
            }
        });
    }

    public ArrayList GetShoppingItems()
    {
        return shoppingItems;
    }

    /// <summary>
    /// Refreshes the prices, then buys the product at modelIndex, which must be a valid list
    /// position. Success clears needToBuy and saves; a failed fetch or a failed purchase reports
    /// false.
    /// </summary>
    public void PurchaseModel(int modelIndex, System.Action<bool> resultHandler)
    {
        ELNETROPurchases.Instance.GetProductData((bool result, ArrayList purchInfo) => {
            if (result == true)
            {
                ChachedPurchasesInfo(purchInfo);

                Hashtable item = shoppingItems[modelIndex] as Hashtable;

                string productId = (string)item["productId"];


                // The int passed to this callback is ignored, and so is the purchase id.
                ELNETROPurchases.Instance.PurchaseProduct(productId, (bool result2, int dummy, string purchId) => {
                    if (result2 == true)
                    {
                        ELNETROUserDefaults ud = ELNETROUserDefaults.standardUserDefaults;

                        item["needToBuy"] = false;
                        ud.setObjectForKey("shoppingItems", shoppingItems);
                        ud.synchronize();

                        if (resultHandler != null)
                        {
                            resultHandler(true);
                        }
                    }
                    else
                    {
                        if (resultHandler != null)
                        {
                            resultHandler(false);
                        }
                    }
                });
            }
            else
            {
                if (resultHandler != null)
                {
                    resultHandler(false);
                }
            }
        });
    }

    public void RestorePurchases(System.Action<bool> resultHandler)
    {
        ELNETROPurchases.Instance.RestorePurchasedProduct((bool result, ArrayList purchasesArr) => {
            if (result == true)
            {
                // Each restored id clears needToBuy on the first matching item. Ids not in the
                // list are ignored, and the list is saved even if nothing matched.
                foreach (string id in purchasesArr)
                {
                    foreach (Hashtable hs in shoppingItems)
                    {
                        string id2 = (string)hs["productId"];

                        if (id2 == id)
                        {
                            hs["needToBuy"] = false;
                            break;
                        }
                    }
                }

                ELNETROUserDefaults ud = ELNETROUserDefaults.standardUserDefaults;
                ud.setObjectForKey("shoppingItems", shoppingItems);
                ud.synchronize();

                if (resultHandler != null)
                {
                    resultHandler(true);
                }
            }
            else
            {
                if (resultHandler != null)
                {
                    resultHandler(false);
                }
            }
        });
    }


    /// <summary>
    /// Unlocks the item at modelIndex without a purchase and saves coinsCount in the same
    /// synchronize. The return value is the item's previous needToBuy flag, so winning a model that
    /// is already owned returns false but still saves the coins.
    /// </summary>
    public bool WinModel(int modelIndex, int coinsCount)
    {
        Hashtable item = shoppingItems[modelIndex] as Hashtable;

		ELNETROUserDefaults ud = ELNETROUserDefaults.standardUserDefaults;

        bool needBuy = (bool)item["needToBuy"];

        item["needToBuy"] = false;
        ud.setObjectForKey("shoppingItems", shoppingItems);
		ud.setObjectForKey("coinsCount", coinsCount);
        ud.synchronize();

        return needBuy;
    }
}
