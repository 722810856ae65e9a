/*
 * Controls which of four floors are locked behind purchases or a timed rewarded-ad unlock, and
 * wires up the buy, unlock-all and ad buttons. Start does this only in the free build: it sets up
 * button handlers, applies the current lock state from IAP, and subscribes to IronSource and Kidoz
 * reward events plus the cross-promo finish action, all of which lead to UnlockWithAds. Every
 * button click first passes through the KidLock gate with all buttons disabled, then runs its
 * action. Update polls AdsController about once per second and, when the ad unlock lapses, plays a
 * lock animation and re-runs InitLocks one second later.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using KidozSDK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FloorLocks : MonoBehaviour
{
    /// <summary>
    /// One entry per floor lock overlay, indexed 0 to 3 by floor; hiding an entry shows that floor
    /// as unlocked, and UnlockFloor(4) hides every entry.
    /// </summary>
    public GameObject[] m_LockContent;
    public InteractableObject[] m_FloorButtons;
    public InteractableObject[] m_UnlockAllButtons;
    public InteractableObject[] m_AdsButtons;
    public InteractableObject[] m_IOSButtons;
    public TweenAnchorPosition m_AdsTimerTween;
    public Text m_AdsTimer;
    public string m_StoreLinkIOS;
    public bool m_IsAmazon;
    public bool m_IsFree;
    public List<string> m_CountriesWithoutAds = new List<string>();
    /// <summary>
    /// Maps each unlock option to its store product ID; filled once by InitKeys with the "Hunlock"
    /// names for Amazon and the "unlock" names otherwise, and read by BuyFloor and
    /// ApplyButtonPrice.
    /// </summary>
    private Dictionary<UnlockType,string> m_PurchaseKeys = new Dictionary<UnlockType, string>();
    
    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static FloorLocks m_Instance;

    /// <summary>
    /// Accumulates frame time so Update does its checks about once per second instead of every
    /// frame.
    /// </summary>
    private float m_SecondsTimer;
    /// <summary>
    /// True while this screen believes the timed ad unlock is active; Update compares it with
    /// AdsController to catch the moment the unlock expires.
    /// </summary>
    public bool m_CurrentlyUnlockedWithAds = false;

    private void Start()
    {   
        m_Instance = this;
        
        // Keys must exist before InitButtons, since ApplyButtonPrice and BuyFloor look them up and
        // a missing key throws KeyNotFoundException.
        InitKeys();
        
        if (m_IsFree)
        {

            if (m_IsAmazon)
            {
                DisableAds();
            }
            else
            {
                // If remote config has already arrived, decide at once; otherwise wait for the
                // fetched event so the decision uses fetched values.
                if (InitRemoteConfigBase.m_DataFetched)
                {
                    CheckCountryForAds(true);
                }
                else
                {
                    InitRemoteConfigBase.m_OnDataFetched += CheckCountryForAds;
                }
            }
            
        
            
            InitButtons();
            InitLocks();
            InitAds();

            // Restores the timer display when an ad unlock started earlier is still running.
            if (AdsController.m_Instance.IsUnlockedWithAds())
            {
                m_CurrentlyUnlockedWithAds = true;
                EnableAdsTimer(true);
            }

            // Finishing a cross-promo video counts the same as a rewarded ad.
            CrossPromoteVideo.m_Instance.SetFinishAction(UnlockWithAds);
        }
        
    }

    /// <summary>
    /// Shows or hides the ad buttons according to the remote config flag CanWatchAds and records
    /// the result as an analytics user property.
    /// </summary>
    public void CheckCountryForAds(bool newData)
    {
        bool canSeeAds = FirebaseRemoteConfig.GetValue("CanWatchAds").BooleanValue;
        
        Debug.Log("Can watch ads: " + canSeeAds);

        if (canSeeAds)
        {
            FirebaseAnalytics.SetUserProperty("CanSeeAds", "True");
            EnableAds();
        }
        else
        {
            FirebaseAnalytics.SetUserProperty("CanSeeAds", "False");
            DisableAds();
        }
        
    }

    private void DisableAds()
    {
        // Only the first four ads buttons are toggled, so m_AdsButtons must hold at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            m_AdsButtons[i].gameObject.SetActive(false);
        }
    }

    private void EnableAds()
    {
        for (int i = 0; i < 4; i++)
        {
            m_AdsButtons[i].gameObject.SetActive(true);
        }
    }
    
    private void Update()
    {
        // Example: at 60 frames per second the counter passes 1 after about 61 frames, the checks
        // run, and it restarts at zero, dropping the extra fraction.
        if (m_SecondsTimer > 1f)
        {
            if (m_CurrentlyUnlockedWithAds)
                m_AdsTimer.text = AdsController.m_Instance.GetTimeleftString();

            // Fires once per expiry: the flag is cleared here, so later ticks skip the lock
            // animation until UnlockWithAds sets it again.
            if (!AdsController.m_Instance.IsUnlockedWithAds() &&
                m_CurrentlyUnlockedWithAds)
            {
                m_CurrentlyUnlockedWithAds = false;
                PlayLockAnimation();
                Debug.Log("Uzrakinam aukstus");
            }
            
            m_SecondsTimer = 0;
        }
        else
        {
            m_SecondsTimer += Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once per component.
    /// </summary>
    private void InitKeys()
    {
        if (IAP.m_Instance.m_Amazon)
        {
            m_PurchaseKeys.Add(UnlockType.Unlock_floor1,"Hunlock_1_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor2,"Hunlock_2_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor3,"Hunlock_3_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor4,"Hunlock_4_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_all,"Hunlock_all_floors");     
        }
        else
        {
            m_PurchaseKeys.Add(UnlockType.Unlock_floor1,"unlock_1_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor2,"unlock_2_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor3,"unlock_3_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_floor4,"unlock_4_floor");
            m_PurchaseKeys.Add(UnlockType.Unlock_all,"unlock_all_floors");
        }
        
    }

    private void InitButtons()
    {
        for (int i = 0; i < m_IOSButtons.Length; i++)
        {
            m_IOSButtons[i].gameObject.SetActive(false);
        }
        
        
        for (int i = 0; i < m_FloorButtons.Length; i++)
        {
            // Copies the loop index so each click closure keeps its own floor number instead of
            // the final loop value.
            int tempI = i;

            SetupButtonTweens(m_FloorButtons[tempI], 74, 70);
            SetupButtonAvailability(m_FloorButtons[tempI], false);

            // Button i buys floor i, so the cast requires UnlockType values 0 to 3 to be the four
            // single-floor unlocks.
            ApplyButtonPrice(m_FloorButtons[i].gameObject, (UnlockType)i);
            
            ApplyButtonClickAction(() =>
            {
                Debug.Log("button");
                BuyFloor(tempI);
            },m_FloorButtons[tempI]);
        }

        for (int i = 0; i < m_UnlockAllButtons.Length; i++)
        {
            int tempI = i;
            SetupButtonTweens(m_UnlockAllButtons[tempI], 74, 70);
            SetupButtonAvailability(m_UnlockAllButtons[tempI],false);
            
            ApplyButtonPrice(m_UnlockAllButtons[i].gameObject, UnlockType.Unlock_all);


            ApplyButtonClickAction(() =>
            {
                Debug.Log("button");
                // Id 4 goes both to the key lookup, where (UnlockType)4 must be the unlock-all
                // key, and to UnlockFloor, where 4 means every floor.
                BuyFloor(4);
            },m_UnlockAllButtons[tempI]);
        }

        for (int i = 0; i < m_AdsButtons.Length; i++)
        {
            int tempI = i;
            
            SetupButtonTweens(m_AdsButtons[tempI], 74, 70);
            SetupButtonAvailability(m_AdsButtons[i], true);

            // The ad is preloaded before the KidLock gate opens, so loading overlaps with the
            // gate.
            ApplyButtonClickAction(() =>
            {
                ShowAd();
            },m_AdsButtons[i],() =>
            {
                AdsInitialize.m_Instance.PreloadAd();
            });
        }
        
        
    }

    private void InitLocks()
    {
        Debug.Log("ini locks!!");
        
        string name = "";

        if (IAP.m_Instance.m_Amazon)
        {
            name = "Hunlock_all_floors";       
        }
        else
        {
            name = "unlock_all_floors";     
        }

        // The unlock-all purchase overrides everything: it hides every lock and skips the
        // per-floor checks.
        if (!IAP.m_Instance.IsFloorLocked(name))
        {
            UnlockFloor(4);
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            string nameRetreive = "";

            if (IAP.m_Instance.m_Amazon)
            {
                // Index i maps to product number i + 1, e.g. i = 0 checks "unlock_1_floor".
                nameRetreive = "Hunlock_" + (i + 1) + "_floor";               
            }
            else
            {
                nameRetreive = "unlock_" + (i + 1) + "_floor";     
            }
            
            if (!IAP.m_Instance.IsFloorLocked(nameRetreive))
            {
                UnlockFloor(i);
            }
            else
            {
                LockFloor(i);
            }
        }
        // Floor index 1 is always shown as unlocked, matching IsFloorLocked, which reports the
        // second floor as never locked.
        UnlockFloor(1);
    }
    
    private void InitAds()
    {
        // Subscribes each time it runs; Start calls it once.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;    
        Kidoz.onRewardedDone += KidozRewardedVideoAdRewardedEvent;
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        UnlockWithAds();
    }
    
    void KidozRewardedVideoAdRewardedEvent(string value)
    {
        UnlockWithAds();
    }

    /// <summary>
    /// Grants the timed ad unlock: opens every floor, shows the timer and has AdsController record
    /// the watch time that later drives expiry.
    /// </summary>
    public void UnlockWithAds()
    {
        m_CurrentlyUnlockedWithAds = true;

        PlayUnlockAnimation();

        UnlockFloor(4);
        AdsController.m_Instance.SetTimeWatched();
    }

    private void PlayLockAnimation()
    {
        Debug.Log("lock animation");

        // The finish handler clears itself after the first run so it does not fire on later plays
        // of the same tween.
        TweenScale scale = transform.Find("LockAnimation/Scale").GetComponent<TweenScale>();
        
        scale.Reset();

        scale.onFinished = () =>
        {
            Debug.Log("tween on finished");
            scale.onFinished = null;
        };
        
        transform.Find("LockAnimation").gameObject.SetActive(true);

        EnableAdsTimer(false);

        StartCoroutine(DelayedLock());

        
    }

    /// <summary>
    /// Waits one second so the lock animation plays before InitLocks re-evaluates; by then
    /// AdsController no longer reports an ad unlock, so purchased floors stay open and the others
    /// lock again.
    /// </summary>
    IEnumerator DelayedLock()
    {
        yield return new WaitForSeconds(1);
        
        InitLocks();
    }

    private void PlayUnlockAnimation()
    {
        EnableAdsTimer(true);

        transform.Find("UnlockAnimation").gameObject.SetActive(true);


    }

    private void EnableAdsTimer(bool value)
    {
        if (value)
        {
            m_AdsTimerTween.gameObject.SetActive(true);
        }
        
        // Showing slides from y 30 to y -25 and hiding reverses it; the object is activated only
        // when showing, so hiding leaves it active after the slide.
        m_AdsTimerTween.from = new Vector3(-270, value? 30 : -25, 0);
        m_AdsTimerTween.to = new Vector3(-270, value ? -25 : 30, 0);
        m_AdsTimerTween.Reset();
        m_AdsTimerTween.Play(true);
    }
    
    /// <summary>
    /// True only with a network connection and at least one of the four ad sources able to show.
    /// </summary>
    private bool CanWatchAdd()
    {
        
        
        return IAP.m_Instance.HasInternet() &&
               (AdsInitialize.m_Instance.CanShowAd("IRONSOURCE") ||
               AdsInitialize.m_Instance.CanShowAd("CROSSPROMO") ||
               AdsInitialize.m_Instance.CanShowAd("KIDOZ") ||
               AdsInitialize.m_Instance.CanShowAd("SUPERAWESOME"));
    }

    /// <summary>
    /// Tries the source AdsInitialize picks and advances its rotation index; if that source cannot
    /// show, falls back to the first listed source that can show and has a count above zero,
    /// without advancing the index. Shows nothing if none qualify.
    /// </summary>
    public void ShowAd()
    {
        string adType = AdsInitialize.m_Instance.GetAdType();

        if (AdsInitialize.m_Instance.CanShowAd(adType))
        {
            AdsInitialize.m_Instance.ShowAd(adType);
            AdsInitialize.m_Instance.m_AdIndex++;
        }
        else
        {
            for (int i = 0; i < AdsInitialize.m_Instance.m_Data.m_Data.Count; i++)
            {
                string name = AdsInitialize.m_Instance.m_Data.m_Data[i].m_Name;
                if (AdsInitialize.m_Instance.CanShowAd(name) &&
                    AdsInitialize.m_Instance.m_Data.m_Data[i].m_Count > 0)
                {
                    AdsInitialize.m_Instance.ShowAd(name);
                    break;
                }
            }
        }
    }


    /// <summary>
    /// The success callback is registered before the purchase starts; IAP holds a single callback,
    /// so a newer BuyFloor replaces an older pending one. On success the floor opens and the
    /// product key is stored so the unlock survives restarts.
    /// </summary>
    private void BuyFloor(int id)
    {
        IAP.m_Instance.AddSuccessEvent(() =>
        {
            UnlockFloor(id);
            IAP.m_Instance.SaveKey(m_PurchaseKeys[(UnlockType) id]);
        });
        IAP.m_Instance.BuyProductID(m_PurchaseKeys[(UnlockType)id]);
    }

    
    private void UnlockFloor(int id)
    {
        // Id 4 means all floors; ids 0 to 3 hide a single lock.
        if (id == 4)
        {
            for (int i = 0; i < m_LockContent.Length; i++)
            {
                m_LockContent[i].SetActive(false);
            }
        }
        else
        {
            m_LockContent[id].SetActive(false);
        }
        
    }

    private void LockFloor(int id)
    {
        m_LockContent[id].SetActive(true);
    }

    private void EnableButtons(bool value)
    {
        for (int i = 0; i < m_FloorButtons.Length; i++)
        {
            m_FloorButtons[i].m_CanInteract = value;
        }

        for (int i = 0; i < m_UnlockAllButtons.Length; i++)
        {
            m_UnlockAllButtons[i].m_CanInteract = value;
        }

        for (int i = 0; i < m_AdsButtons.Length; i++)
        {
            m_AdsButtons[i].m_CanInteract = value;
        }
        
        for (int i = 0; i < m_IOSButtons.Length; i++)
        {
            m_IOSButtons[i].m_CanInteract = value;
        }
    }
    
    /// <summary>
    /// On click: run actionBefore, disable every button so no second click starts while the gate is
    /// up, set the gate's grant and deny callbacks, then open it. Both outcomes re-enable the
    /// buttons; only a grant runs the action.
    /// </summary>
    private void ApplyButtonClickAction(ActionDelegate action,InteractableObject obj,ActionDelegate actionBefore = null)
    {
        obj.AddEvent(ActionType.Click, obj.gameObject, () =>
        {
            if(actionBefore != null)
            actionBefore.Invoke();
            
            EnableButtons(false);
            // The callbacks are set before InitLock so they are in place before the gate can
            // report a result.
            KidLock._Instance.SetAccessGrantedDelegate(() =>
            {
                EnableButtons(true);
                if(action != null)
                    action.Invoke();
            });
            
            KidLock._Instance.SetAccessDeniedDelegate(() =>
            {
                EnableButtons(true);
            });
                
            
            
            KidLock._Instance.InitLock();
            
        }, 1);
    }

    private void SetupButtonTweens(InteractableObject g, float pressed = 1.1f, float idle = 1f)
    {
        // Press scales to the pressed value and release to the idle value; callers here pass 74
        // and 70.
        g.AddEvent(ActionType.Down,g.gameObject,() => { ScaleUp(g.gameObject,pressed); }, 1);
        g.AddEvent(ActionType.Up,g.gameObject,() => { ScaleUp(g.gameObject, idle); }, 1);
    }

    private void SetupButtonAvailability(InteractableObject g, bool adsButton)
    {
        
        // Only ads buttons get a check; for other buttons the assigned action does nothing. The
        // check grays out the button, blocks interaction and shows its not-available text when
        // CanWatchAdd is false.
        g.GetComponent<ActionOnEnable>().m_Action = () =>
        {

            if (adsButton)
            {
                Debug.Log(IAP.m_Instance.HasInternet());
                
                g.transform.Find("TextNotAvailable").gameObject.SetActive(CanWatchAdd() == false);
                g.m_CanInteract = CanWatchAdd();
                g.GetComponent<SpriteRenderer>().color = CanWatchAdd()? Color.white : Color.grey;
            }
            
        };
    }

    private void ApplyButtonPrice(GameObject g, UnlockType type)
    {
        // An empty price means the store has no price yet, so the existing price text is kept.
        if (IAP.m_Instance.GetPrice(m_PurchaseKeys[type]) != string.Empty)
        {
            g.transform.Find("TextPrice").GetComponent<TextMesh>().text = IAP.m_Instance.GetPrice(m_PurchaseKeys[type]);
        }
    }

    private void ScaleUp(GameObject g, float target)
    {
        // Uses the last TweenScale on the object and starts from the current scale, so a release
        // mid-press tweens smoothly from wherever the press left off.
        TweenScale[] scalers = g.GetComponents<TweenScale>();
        scalers[scalers.Length - 1].from = g.transform.localScale;
        scalers[scalers.Length - 1].to = Vector3.one * target;
        scalers[scalers.Length - 1].Reset();
        scalers[scalers.Length - 1].Play(true);
    }


}
