/*
 * Shows a result label image. SetCardType maps a hand-type code to a sprite path under
 * Resources/Win52 and loads that sprite into ImgCardType.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTypeComponent : MonoBehaviour {
	/// <summary>
	/// The hand-type codes run consecutively from 52 to 61.
	/// </summary>
	public const int CARD_BAI_CAO 			= 52;
	public const int CARDS_DOI 				= 53;
	public const int CARDS_HAI_DOI 			= 54;
	public const int CARDS_BO_BA 			= 55;
	public const int CARDS_SANH				= 56;
	public const int CARDS_DONG_CHAT 		= 57;
	public const int CARDS_CULU 			= 58;
	public const int CARDS_TUQUY 			= 59;
	public const int CARDS_SANH_DONG_CHAT	= 60;
	public const int CARDS_SANH_VUA			= 61;
	[SerializeField]
	private Image ImgCardType;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SetCardType(int type)
    {
        string path = string.Empty;
        switch (type)
        {
            case CARD_BAI_CAO:
                // The same code 52 gives a different label when the configured game is XITO.
                if (BaseGameController.appConfig.gameID == (int)MPGameId.XITO)
                {
					path = "Win52/text_mau_thau";
                }
                else
                {
                    path = "Win52/text_bai_cao";
                }
                break;
            case CARDS_DOI:
                path = "Win52/text_doi";
                break;
            case CARDS_HAI_DOI:
                path = "Win52/text_thu";
                break;
            case CARDS_BO_BA:
                path = "Win52/text_sam_co";
                break;
            case CARDS_SANH:
                path = "Win52/text_sanh";
                break;
            case CARDS_DONG_CHAT:
                path = "Win52/text_thung";
                break;
            case CARDS_CULU:
                path = "Win52/text_cu_lu";
                break;
            case CARDS_TUQUY:
                path = "Win52/text_tu_quy";
                break;
            case CARDS_SANH_DONG_CHAT:
                path = "Win52/text_sanh_cung_chat";
                break;
            case CARDS_SANH_VUA:
                path = "Win52/text_sanh_rong";
                break;
            // Codes 100 and 101 have no named constant but still map to their own labels.
            case 100:
                path = "Win52/thang_trang";
                break;
            case 101:
                path = "Win52/cong";
                break;
            default:
                break;
        }
        
        // If no Sprite asset matches the path, the as-cast gives null and the image's sprite
        // becomes null.
        ImgCardType.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
    }


 }
