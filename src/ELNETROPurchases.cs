using System;
using System.Collections;

public class ELNETROPurchases {

  private static ELNETROPurchases _instance = null;
  private Action<bool, ArrayList> _restoreCompletionAction;
  private Action<bool, ArrayList> _getProductCompletionAction;
  private Action<bool, int, string> _purchaseCompletionAction;
  private ArrayList _products;
  public ArrayList purchaseArr = new ArrayList(
    new string[] { "sk.elnetro.cube1", 
                   "sk.elnetro.cube2",
                   "sk.elnetro.cube3",
                   "sk.elnetro.cube4",
                   "sk.elnetro.cube5",
                   "sk.elnetro.cube6",
                   "sk.elnetro.cube7", 
                   "sk.elnetro.cube8",
                   "sk.elnetro.cube9",
                   "sk.elnetro.cube10",
                   "sk.elnetro.cube11",
                   "sk.elnetro.cube12",
                   "sk.elnetro.cube13",
                   "sk.elnetro.cube14",
                   "sk.elnetro.cube15", 
                   "sk.elnetro.cube16",
                   "sk.elnetro.cube17",
                   "sk.elnetro.cube18",
                   "sk.elnetro.cube19"}
  );
  
  public ArrayList priceArr = new ArrayList(
    new string[] { "1.0 USD", 
                   "2.0 USD",
                   "3.0 USD",
                   "4.0 USD",
                   "5.0 USD",
                   "6.0 USD",
                   "7.0 USD", 
                   "8.0 USD",
                   "9.0 USD",
                   "10.0 USD",
                   "11.0 USD",
                   "12.0 USD",
                   "13.0 USD",
                   "14.0 USD",
                   "15.0 USD", 
                   "16.0 USD",
                   "17.0 USD",
                   "18.0 USD",
                   "19.0 USD"}
  );

  // Singelton pattern
  public static ELNETROPurchases Instance {
    get {
      if( _instance == null ) {
        _instance = new ELNETROPurchases();
      }

      return _instance;
    }
  }

  public event Action<string> messageText;

  public ELNETROPurchases() {

    // Listen to all possible Prime31 Store events
    Prime31.GoogleIABManager.billingSupportedEvent            += billingSupportedEvent;
    Prime31.GoogleIABManager.billingNotSupportedEvent         += billingNotSupportedEvent;
    Prime31.GoogleIABManager.queryInventorySucceededEvent     += queryInventorySucceededEvent;
    Prime31.GoogleIABManager.queryInventoryFailedEvent        += queryInventoryFailedEvent;
    Prime31.GoogleIABManager.purchaseSucceededEvent           += purchaseSucceededEvent;
    Prime31.GoogleIABManager.purchaseFailedEvent              += purchaseFailedEvent;
  }

  public string PurchaseTypeToProductId(PURCHASE_TYPE type) {
    int  retIndex = (int)type;
    string retString = string.Empty;
    if (purchaseArr != null && retIndex < purchaseArr.Count) {
      retString = (string)purchaseArr [retIndex];
    }
    return retString; 
  }

  public PURCHASE_TYPE ProductIdToPurchaseType(string productId) {
    PURCHASE_TYPE retType = PURCHASE_TYPE.PT_EMPTY;

    if (purchaseArr != null) {
      retType = (PURCHASE_TYPE)purchaseArr.IndexOf (productId);
    }

    return retType;
  }

  public NOOSIAPProduct ProductIdToIAPProduct(string productId) {
    NOOSIAPProduct retProduct = null;

    if (_products != null) {
      for (int i = 0; i < _products.Count; i++) {
        NOOSIAPProduct prod = _products [i] as NOOSIAPProduct;
        if (prod.productId == productId) {
          retProduct = prod;
          break;
        }
      }
    }

    return retProduct;
  }

  // Interface methods
  public void GetProductData(Action<bool, ArrayList> resultHandler) {

    // Reset all Callback
    _getProductCompletionAction = null;
    _purchaseCompletionAction = null;
    _restoreCompletionAction = null;

    if( resultHandler != null ) {
      _getProductCompletionAction = resultHandler;
    }

		string lkey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

      #if UNITY_ANDROID && !UNITY_EDITOR
      Prime31.GoogleIAB.init( lkey );

      #endif
  }

  public void PurchaseProduct( string purchaseId, Action<bool, int, string> resultHandler) {

    // Reset all Callback
    _getProductCompletionAction = null;
    _purchaseCompletionAction = null;
    _restoreCompletionAction = null;

    if( resultHandler != null ) {
      _purchaseCompletionAction = resultHandler;
    }

    #if UNITY_ANDROID && !UNITY_EDITOR
    Prime31.GoogleIAB.purchaseProduct( purchaseId, "payload that gets stored and returned" );

    #endif
  }

  public void RestorePurchasedProduct( Action<bool, ArrayList> resultHandler ) {

    // Reset all Callback
    _getProductCompletionAction = null;
    _purchaseCompletionAction = null;
    _restoreCompletionAction = null;

    if( resultHandler != null ) {
      _restoreCompletionAction = resultHandler;
    }

    #if UNITY_ANDROID && !UNITY_EDITOR
    Prime31.GoogleIAB.queryInventory( (string[])purchaseArr.ToArray (typeof(string)) );

    #endif
  }

  #region Android IAP Event Handlers
  void billingSupportedEvent() {

    string[] skuArr = (string[])purchaseArr.ToArray (typeof(string));

    Prime31.GoogleIAB.queryInventory( skuArr );
  }

  void billingNotSupportedEvent(string error) {
    UnityEngine.Debug.Log("billingNotSupportedEvent: " + error);

    if(_getProductCompletionAction != null)
      _getProductCompletionAction( false, null );
  }

  void queryInventorySucceededEvent( System.Collections.Generic.List<Prime31.GooglePurchase> purchases, System.Collections.Generic.List<Prime31.GoogleSkuInfo> skus ) {

    // Reset product collection
    _products = new ArrayList();

    ArrayList resultProdact = new ArrayList();

    // In this implimant I create dictionary with all buyed content
    Hashtable boughtProductDict = new Hashtable();

    // All purchased the content
    UnityEngine.Debug.Log("Start");
    foreach( Prime31.GooglePurchase purchase in purchases )
    {
      UnityEngine.Debug.Log( "purchase: " + purchase.productId );

      if (purchase.purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased) {
        Hashtable prodHT = new Hashtable();
        prodHT.Add ("productId", purchase.productId);
        prodHT.Add ("price", string.Empty);
        prodHT.Add ("purchased", true); 
        resultProdact.Add(prodHT);

        boughtProductDict.Add (purchase.productId, null);
      }

    }
    foreach (Hashtable prodHT in resultProdact) {
      UnityEngine.Debug.Log( (string)prodHT["productId"] + ": " + (string)prodHT["price"] + ": " + ((bool)prodHT["purchased"]).ToString() );
    }
    if(_getProductCompletionAction != null)
      _getProductCompletionAction( true, resultProdact );

    if(_restoreCompletionAction != null)
      _restoreCompletionAction( true, new ArrayList(boughtProductDict.Keys) );
  }

  void queryInventoryFailedEvent( string error ) {
    UnityEngine.Debug.Log( "queryInventoryFailedEvent: " + error );

    if(_getProductCompletionAction != null)
      _getProductCompletionAction( false, null );
  }

  void purchaseSucceededEvent( Prime31.GooglePurchase purchase ) {
    UnityEngine.Debug.Log("purchaseSuccessfulEvent: " + purchase.productId );

    if(_purchaseCompletionAction != null)
      _purchaseCompletionAction( true, 0, purchase.orderId );
  }

  void purchaseFailedEvent( string error, int response ) {
    UnityEngine.Debug.Log("purchaseFailedEvent: " + error );

    if(_purchaseCompletionAction != null)
      _purchaseCompletionAction( false, 0, string.Empty );
  }
  #endregion
}
