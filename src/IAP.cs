/*
 * Wraps Unity IAP for five non-consumable floor unlock products and keeps a local record of
 * unlocks in PlayerPrefs and a JSON file. IsFloorLocked merges the store receipt, saved keys, the
 * file and AdsController's timed ad unlock into one answer. A purchase is a two-step handshake:
 * the caller sets a one-shot success delegate with AddSuccessEvent, then calls BuyProductID, and
 * ProcessPurchase later runs and clears that delegate. The store controller is static and shared,
 * and the Amazon setting skips store setup and reports every floor unlocked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAP : MonoBehaviour, IStoreListener
{
    
    /// <summary>
    /// Static so the initialized store outlives this component; Start only initializes while it is
    /// still null.
    /// </summary>
    private static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 
    
    
    /// <summary>
    /// Serialized with JsonUtility to playerInfo.dat; each field is 0 or 1. Only the "unlock"
    /// product IDs are matched: any other id is ignored by SetUnlocked and reported locked by
    /// IsUnlocked.
    /// </summary>
    [Serializable]
    private class PurchaseInfo
    {
        public int UnlockedFloor1;
        public int UnlockedFloor2;
        public int UnlockedFloor3;
        public int UnlockedFloor4;
        public int UnlockedFloorAll;

        public void SetUnlocked(string id)
        {
            switch (id)
            {
                case "unlock_all_floors":
                    UnlockedFloorAll = 1;
                    break;
                case "unlock_1_floor":
                    UnlockedFloor1 = 1;
                    break;
                case "unlock_2_floor":
                    UnlockedFloor2 = 1;
                    break;
                case "unlock_3_floor":
                    UnlockedFloor3 = 1;
                    break;
                case "unlock_4_floor":
                    UnlockedFloor4 = 1;
                    break;
            }
        }

        public bool IsUnlocked(string id)
        {
            switch (id)
            {
                case "unlock_all_floors":
                   return UnlockedFloorAll == 1;
                case "unlock_1_floor":
                    return UnlockedFloor1 == 1;
                case "unlock_2_floor":
                    return UnlockedFloor2 == 1;
                case "unlock_3_floor":
                    return UnlockedFloor3 == 1;
                case "unlock_4_floor":
                    return UnlockedFloor4 == 1;
            }

            return false;
        }
    }
    
    
    
    private PurchaseInfo m_PurchaseInfo;

    /// <summary>
    /// Makes Load read the disk at most once per component, even if reading failed.
    /// </summary>
    private bool m_Loaded;

    /// <summary>
    /// Single slots: each Add call replaces the previous delegate, and each is cleared after it
    /// fires.
    /// </summary>
    private ActionDelegate m_PurchaseSuccess;
    
    private ActionDelegate m_PurchaseFail;
    
    public static IAP m_Instance;

    public bool m_Amazon;
    
    private void Start()
    {
        m_Instance = this;
        SubscribeRuntimePermision();
        
        if (m_StoreController == null)
        {  
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        if (IsInitialized())
        {
            return;
        }

        // Amazon builds never initialize the store, so IsInitialized stays false and BuyProductID
        // only logs.
        if (m_Amazon)
        {
          
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        
        builder.AddProduct("unlock_all_floors", ProductType.NonConsumable);
        builder.AddProduct("unlock_1_floor", ProductType.NonConsumable);
        builder.AddProduct("unlock_2_floor", ProductType.NonConsumable);
        builder.AddProduct("unlock_3_floor", ProductType.NonConsumable);
        builder.AddProduct("unlock_4_floor", ProductType.NonConsumable);
       
        
        UnityPurchasing.Initialize(this, builder);
    }


    public bool IsFloorLocked(string id)
    {
        
        // The second floor is free under both naming schemes and returns before any store or file
        // lookup.
        if (id == "unlock_2_floor" || id == "Hunlock_2_floor")
            return false;
        
        if (m_Amazon)
        {
            Debug.Log("not locked");
            return false;
        }

        // Load must run before m_PurchaseInfo is read below; it does the disk read only the first
        // time.
        Load();
        
        string buyId = id;
        

        // Locked only if all four sources say no: no receipt, no PlayerPrefs key, no active ad
        // unlock and no flag in the file. Example: a stored key alone makes the floor unlocked
        // even without a receipt.
        return !m_Instance.IsBought(buyId) && !m_Instance.HasSavedKey(buyId) && !AdsController.m_Instance.IsUnlockedWithAds() &&
               !m_PurchaseInfo.IsUnlocked(id);
    }

    public bool IsFloorLocked(int floor)
    {
        if (m_Amazon)
        {
            return false;
        }
        
        // Floors are zero-based: floor 2 becomes "unlock_3_floor".
        string _name = m_Amazon ? "Hunlock_" + (floor + 1) + "_floor" : "unlock_" + (floor + 1) + "_floor";

        return IsFloorLocked(_name);
    }

    public bool HasInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
    
    /// <summary>
    /// Records the unlock in both the file and PlayerPrefs; m_PurchaseInfo must already be loaded.
    /// </summary>
    public void SaveKey(string key)
    {
        m_PurchaseInfo.SetUnlocked(key);
        Save();
        
        PlayerPrefs.SetInt(key,1);
    }

    public bool HasSavedKey(string key)
    {
        // Checks only that the key exists, whatever value it holds.
        return  PlayerPrefs.HasKey(key);
    }

    public bool IsInitialized()
    {
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }
    
    public bool IsBought(string id)
    {
        if(m_StoreController == null)
            return false;

        // hasReceipt reflects the store's record of ownership for this non-consumable product.
        return m_StoreController.products.WithID(id).hasReceipt;
    }
    
    public string GetPrice(string id)
    {
        // Each missing layer yields an empty string, which callers treat as no price available.
        if(m_StoreController == null)
        {
            Debug.Log("store null");
            return string.Empty;
        }

        if (m_StoreController.products == null)
        {
            Debug.Log("products null");
            return string.Empty;
        }

        if (m_StoreController.products.WithID(id) == null)
        {
            Debug.Log("product with id null");
            return string.Empty;
        }

        return m_StoreController.products.WithID(id).metadata.localizedPriceString;
    }

   
    /// <summary>
    /// Returns zero for the same missing cases in which GetPrice returns an empty string.
    /// </summary>
    public decimal GetPriceDecimal(string id)
    {
        if (m_StoreController == null)
        {
            return new decimal(0);
        }

        if (m_StoreController.products == null)
        {
            return new decimal(0);
        }

        if (m_StoreController.products.WithID(id) == null)
        {
            return new decimal(0);
        }

        return m_StoreController.products.WithID(id).metadata.localizedPrice;
    }
    
    public string GetCurrency()
    {
        // Uses the unlock-all product to supply the ISO currency code.
        return GetCurrency("unlock_all_floors");
    }

    public string GetCurrency(string id)
    {
        if (m_StoreController == null)
        {
            return string.Empty;
        }

        if (m_StoreController.products == null)
        {
            return string.Empty;
        }

        if (m_StoreController.products.WithID(id) == null)
        {
            return string.Empty;
        }

        return m_StoreController.products.WithID(id).metadata.isoCurrencyCode;
    }


    public void AddSuccessEvent(ActionDelegate ad)
    {
        m_PurchaseSuccess = ad;
    }
    
    public void AddFailEvent(ActionDelegate ad)
    {
        m_PurchaseFail = ad;
    }
    
    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
               
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
               
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// The stored delegate runs for whichever product is processed, then is cleared so it fires
    /// only once; returning Complete tells Unity IAP the purchase is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (m_PurchaseSuccess != null)
        {
            m_PurchaseSuccess.Invoke();
            m_PurchaseSuccess = null;
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (m_PurchaseFail != null)
        {
            m_PurchaseFail.Invoke();
            m_PurchaseFail = null;
        }
    }


    private void SubscribeRuntimePermision()
    {
        // Rewrites the save file each time the permission request reports access granted.
        RuntimePermisions.PermissionRequestCallback += acces =>
        {
            if (acces)
            {
                Save();
            }
        };
    }

    public void Save()
    {
        // Overwrites the whole file with the current flags.
        File.WriteAllText(Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson(m_PurchaseInfo));
    }

    public void Load()
    {
        if (m_Loaded)
        {
            return;
        }

        // Set before reading, so a failed read is not retried.
        m_Loaded = true;
        
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")) {
            
            try
            {
                m_PurchaseInfo = JsonUtility.FromJson<PurchaseInfo>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.dat"));
            }
            catch (ArgumentException)
            {
                m_PurchaseInfo = null;
            }

            // A null parse result also falls back to an empty record.
            if (m_PurchaseInfo == null)
            {
                m_PurchaseInfo = new PurchaseInfo();
            }
           
        }
        else
        {
         
            m_PurchaseInfo  = new PurchaseInfo();
        }
    }
}
