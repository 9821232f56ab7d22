/*
 * Drives a purchase screen with four panels: the product list, a thank-you message, a processing
 * view and an error view. Start fills four product slots from IAPManager.Instance. A buyable
 * product shows the first string IAPManager returns for it, and its button is wired to the
 * matching buy call. An unavailable product clears its price text and shows a thanks image or a
 * not-bought image, chosen by the account's purchase counter. Start then subscribes to
 * IAPManager's success, failure and error events, whose handlers switch panels and fill in the
 * message text. The screen is its own scene, loaded additively and unloaded by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class IAPSceneCode : MonoBehaviour {
     
	 public GameObject PANEL_PAY_LIST;
     public GameObject PANEL_THANKS;
     public GameObject PANEL_PROCESSING;
     public GameObject PANEL_ERROR;

     public Text DSP_PRICE_AH2_1_CAFE;
     public Text DSP_PRICE_AH2_TEAM_CAFE;
     public Text DSP_PRICE_AH2_LIKE_GAME;
     public Text DSP_PRICE_AH2_NO_ADS;

     public Text  DSP_ERROR;
     public Text  DSP_BUY_OK;

     public GameObject DSP_PRODUCT_ID_AH2_1_CAFE;
     public GameObject DSP_PRODUCT_ID_AH2_TEAM_CAFE;
     public GameObject DSP_PRODUCT_ID_AH2_LIKE_GAME;
     public GameObject DSP_PRODUCT_ID_AH2_NO_ADS;

     public GameObject PANEL_DEBUG;
     public Text DSP_DEBUG;

     public int iDebug = 0;

     /* 感謝說明文字 */ 
     private string sThanks_Title =  "<size=62><color=#FFE300FF><<感謝您的贊助與支持>></color></size>\n\n";

     /// <summary>
     /// This line and sThanks_Title above wrap every thank-you message. The Text component needs
     /// rich text enabled for the size and color tags to render as styling.
     /// </summary>
     private string sThanks__Team =  "<size=40><color=#F4622DFF>古董團隊謝謝您</color></size>";


    void Start()
    {
        // 畫面初始化
         PANEL_PAY_LIST.SetActive(true);
         PANEL_THANKS.SetActive(false);
         PANEL_PROCESSING.SetActive(false);
         PANEL_ERROR.SetActive(false);

         String sValue ;
         String[] sArrayValue ;

         /* 咖啡是否已經購買過 */ 
        if ( DSP_PRODUCT_ID_AH2_1_CAFE != null) 
        {
           // A slot whose GameObject is left unassigned is skipped entirely. When the product is
           // buyable, the price text is element 0 of the array from IAPManager, so that array must
           // have at least one entry.
           if ( IAPManager.Instance.can_Buy_1_Cafe() ) 
           {
                sArrayValue = IAPManager.Instance.DSP_PRODUCT_ID_AH2_1_CAFE();
                sValue =  sArrayValue[0]; 

                // AddListener 是用來掛鉤監聽事件: 監聽按鈕點到沒有
               DSP_PRODUCT_ID_AH2_1_CAFE.GetComponentInChildren<Button>().onClick.AddListener(IAPManager.Instance.Buy_1_Cafe);
            } else {
               // Both images are found by child name, so each product slot needs children named
               // Image_Thanks and Image_Not_buy. If one is missing, Find returns null and
               // SetActive throws. A buy_1_cafe count above 0 picks the thanks image; 0 or less
               // picks the not-bought one.
               if (GlobalSetting.core.account.buy_1_cafe > 0)  {
                    Transform imgOBJ = DSP_PRODUCT_ID_AH2_1_CAFE.transform.Find("Image_Thanks");
                    imgOBJ.gameObject.SetActive(true);
               } else {
                     Transform imgOBJ = DSP_PRODUCT_ID_AH2_1_CAFE.transform.Find("Image_Not_buy");
                     imgOBJ.gameObject.SetActive(true);
                }
               sValue = string.Empty ; 
            }

           DSP_PRICE_AH2_1_CAFE.text = sValue;
        }

        /* 團隊付費是否已經購買過 */
        if ( DSP_PRODUCT_ID_AH2_TEAM_CAFE != null) 
        {
           // Same pattern as the first slot, here with the buy_team_cafe counter.
           if ( IAPManager.Instance.can_Buy_Team_Cafe() ) 
           {
                sArrayValue = IAPManager.Instance.DSP_PRODUCT_ID_AH2_TEAM_CAFE();
                sValue =  sArrayValue[0];

                // AddListener 是用來掛鉤監聽事件: 監聽按鈕點到沒有
               DSP_PRODUCT_ID_AH2_TEAM_CAFE.GetComponentInChildren<Button>().onClick.AddListener(IAPManager.Instance.Buy_Team_Cafe);
            } else {
               sValue = string.Empty ; 
               if (GlobalSetting.core.account.buy_team_cafe > 0)  {
                    Transform imgOBJ = DSP_PRODUCT_ID_AH2_TEAM_CAFE.transform.Find("Image_Thanks");
                    imgOBJ.gameObject.SetActive(true);
               } else {
                     Transform imgOBJ = DSP_PRODUCT_ID_AH2_TEAM_CAFE.transform.Find("Image_Not_buy");
                     imgOBJ.gameObject.SetActive(true);
                }
            }

           DSP_PRICE_AH2_TEAM_CAFE.text = sValue;
        }


        /* 可愛的遊戲是否已經購買過 */ 
        if ( DSP_PRODUCT_ID_AH2_LIKE_GAME != null) 
        {
           // Same pattern, with the buy_like_game counter.
           if ( IAPManager.Instance.can_Buy_Like_Game() ) 
           {   

               sArrayValue = IAPManager.Instance.DSP_PRODUCT_ID_AH2_LIKE_GAME();
               /* AddListener 是用來掛鉤監聽事件: 監聽按鈕點到沒有 */
               DSP_PRODUCT_ID_AH2_LIKE_GAME.GetComponentInChildren<Button>().onClick.AddListener( IAPManager.Instance.Buy_Like_Game);
               sValue =  sArrayValue[0];

            } else {
               sValue = string.Empty ; 

               if (GlobalSetting.core.account.buy_like_game > 0)  {
                    Transform imgOBJ = DSP_PRODUCT_ID_AH2_LIKE_GAME.transform.Find("Image_Thanks");
                    imgOBJ.gameObject.SetActive(true);
               } else {
                     Transform imgOBJ = DSP_PRODUCT_ID_AH2_LIKE_GAME.transform.Find("Image_Not_buy");
                     imgOBJ.gameObject.SetActive(true);
                }
            }

           DSP_PRICE_AH2_LIKE_GAME.text = sValue;
        }

        /* 移除廣告是否已經購買過 */ 
        if ( DSP_PRODUCT_ID_AH2_NO_ADS != null) 
        {
           // Same pattern, with the buy_no_ads counter.
           if ( IAPManager.Instance.can_Buy_no_Ads() ) 
           {
                sArrayValue = IAPManager.Instance.DSP_PRODUCT_ID_AH2_NO_ADS();
                sValue =  sArrayValue[0];

                // AddListener 是用來掛鉤監聽事件: 監聽按鈕點到沒有
               DSP_PRODUCT_ID_AH2_NO_ADS.GetComponentInChildren<Button>().onClick.AddListener(IAPManager.Instance.Buy_no_Ads);
            } else {
               sValue = string.Empty ; 
               if (GlobalSetting.core.account.buy_no_ads > 0)  {
                    Transform imgOBJ = DSP_PRODUCT_ID_AH2_NO_ADS.transform.Find("Image_Thanks");
                    imgOBJ.gameObject.SetActive(true);
               } else {
                     Transform imgOBJ = DSP_PRODUCT_ID_AH2_NO_ADS.transform.Find("Image_Not_buy");
                     imgOBJ.gameObject.SetActive(true);
                }
            }

           DSP_PRICE_AH2_NO_ADS.text = sValue;
        }



        /* 捕捉事件 */
        IAPManager.Instance.onBuy_ah2_1_cafe_ok.AddListener( onBuy_ah2_1_cafe_ok );
        // Together with the subscription above, these send each successful purchase to its own
        // thank-you handler. Failures and errors go to the two handlers below.
        IAPManager.Instance.onBuy_ah2_team_cafe_ok.AddListener( onBuy_ah2_team_cafe_ok );
        IAPManager.Instance.onBuy_ah2_like_game_ok.AddListener( onBuy_ah2_like_game_ok );
        IAPManager.Instance.onBuy_ah2_no_ads_ok.AddListener( onBuy_ah2_no_ads_ok );

        IAPManager.Instance.OnBuy_Failed.AddListener( OnBuy_Failed );
        IAPManager.Instance.onError.AddListener( onError );
    }

    /* Button 鎖定 */
    void changeButton(Button oButton, string sDsp)
     {
        // Locks a button by disabling its Button component, which stops clicks while it stays
        // visible, and replaces its first child Text with sDsp. A null button or a missing Text is
        // skipped.
        Text p_Text = null;
        if (oButton != null)
        {
            oButton.enabled = false;
            p_Text = oButton.GetComponentInChildren<Text>();
            if (p_Text != null)
            {
                p_Text.text = sDsp ;
            }
        }
     }


    /* 感謝您 －－ 顯示感謝訊息  */
    public void onBuy_ah2_1_cafe_ok()
    {
        string sSay = "咖啡的溫暖收到了 ^^";

        String sValue;
        // The message is the shared title, then the product line in white at size 50, then the
        // team line. The four success handlers differ only in that product line.
        sValue = sThanks_Title + String.Format("<size=50><color=white> {0} </color></size>\n\n", sSay) + sThanks__Team;

        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(true);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(false);

        DSP_BUY_OK.text = sValue;

    }

    /* 感謝您 －－ 顯示感謝訊息  */
    public void onBuy_ah2_team_cafe_ok()
    {
        string sSay = "團隊麵吃飽飽的溫暖收到了 ^^";

        String sValue;
        sValue = sThanks_Title + String.Format("<size=50><color=white> {0} </color></size>\n\n", sSay) + sThanks__Team;

        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(true);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(false);

        DSP_BUY_OK.text = sValue;
   
    }

    /* 感謝您 －－ 顯示感謝訊息  */
    public void onBuy_ah2_like_game_ok()
    {
        string sSay = "太感動了，我們會繼續努力\n一直堅持出品好遊戲!!";

        String sValue;
        sValue = sThanks_Title + String.Format("<size=50><color=white> {0} </color></size>\n\n", sSay ) + sThanks__Team ;

        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(true);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(false);

        DSP_BUY_OK.text = sValue;
   
    }

    /* 感謝您 －－ 顯示感謝訊息  */
    public void onBuy_ah2_no_ads_ok()
    {
        string sSay = "廣告已經移除 !!\n\n";

        String sValue;
        sValue = sThanks_Title + String.Format("<size=50><color=white> {0} </color></size>\n\n", sSay) + sThanks__Team;

        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(true);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(false);

        DSP_BUY_OK.text = sValue;

    }

    public void OnBuy_Failed(String productID, String sPurchaseFailureReason )
    {
        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(false);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(true);

        // The reason from IAPManager is inserted as given, so an empty reason leaves only the
        // header line.
        DSP_ERROR.text = " [ 購 買 失 敗 ] \n  " + sPurchaseFailureReason + "  \n" ;
    }

    public void onError()
    {
        PANEL_PAY_LIST.SetActive(false);
        PANEL_THANKS.SetActive(false);
        PANEL_PROCESSING.SetActive(false);
        PANEL_ERROR.SetActive(true);

        DSP_ERROR.text = "購買發生錯誤 ！！ " ;
    }

    void Update()
    {
    }

    public void closeScene() 
    {
        // UnloadSceneAsync removes only the additive IAP scene and leaves the scene that opened it
        // loaded.
        SceneManager.UnloadSceneAsync("IAP");
        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);

    }

    public void OpenIAPScene() 
    {
        // Additive loading keeps the current scene running underneath the purchase screen.
        SceneManager.LoadScene("IAP", LoadSceneMode.Additive);

        GlobalSetting.core.aAudio.PlaySE("1", 1.0f);
    }

    // 買一杯咖啡 button
    public void Buy_1_Cafe()
    {
       // The thanks panel is shown before the purchase completes. The success handlers fill in its
       // text later, and a failure or error switches to the error panel. Buttons wired in Start
       // call IAPManager directly and skip this panel change.
       PANEL_PAY_LIST.SetActive(false);
       PANEL_THANKS.SetActive(true);
       PANEL_PROCESSING.SetActive(false);
       PANEL_ERROR.SetActive(false);

       IAPManager.Instance.Buy_1_Cafe() ;
    }

    // 團隊咖啡 button
    public void Buy_Team_Cafe()
    {
       // Same panel change as Buy_1_Cafe, then the team purchase request.
       PANEL_PAY_LIST.SetActive(false);
       PANEL_THANKS.SetActive(true);
       PANEL_PROCESSING.SetActive(false);
       PANEL_ERROR.SetActive(false);

       IAPManager.Instance.Buy_Team_Cafe() ;

    }

    // 買遊戲可愛 button
    public void Buy_Like_Game()
    {
       PANEL_PAY_LIST.SetActive(false);
       PANEL_THANKS.SetActive(true);
       PANEL_PROCESSING.SetActive(false);
       PANEL_ERROR.SetActive(false);

       IAPManager.Instance.Buy_Like_Game() ;
    }

    // 買移除廣告
    public void Buy_no_Ads()
    {
       PANEL_PAY_LIST.SetActive(false);
       PANEL_THANKS.SetActive(true);
       PANEL_PROCESSING.SetActive(false);
       PANEL_ERROR.SetActive(false);

       IAPManager.Instance.Buy_no_Ads() ;
    }

     public void show_Debug()
    {
        // The panel opens only on every fourth call. Calls 1 to 3 return early; the fourth resets
        // iDebug to 0 and shows the panel, so the next opening needs four more calls.
        iDebug = iDebug + 1;
        if (iDebug < 4 ) return;
        iDebug = 0 ;

        PANEL_DEBUG.SetActive(true);

        /* 新增除錯訊息顯示 */
        if (DSP_DEBUG != null) {
            // The account objects are concatenated through their ToString output, so what appears
            // depends on how those types format themselves.
            DSP_DEBUG.text = ".....\n account : " + GlobalSetting.core.account + 
                             "\n account_Orders : " + GlobalSetting.core.account_Orders + 
                             "\n check_Order_Products : " + IAPManager.Instance.message +
                             "\n" ;
        }
    }
}
