using UnityEngine;
using UnityEngine.UI;

public class ItemMenhGia : MonoBehaviour
{
  public Text the;

  public Text menhGia;
 
  void Start()
  {
  }

  void Update()
  {
   
  }

  public void setDataShop(ItemShopModel userData)
  {
      the.text = MPHelper.FormatGameMoney(userData.Money)+ " VNĐ";
      menhGia.text = MPHelper.FormatGameMoney(userData.VirtualAmt+userData.VirtualAmt*userData.percentRate/100f) + " GEM";
  }
}
