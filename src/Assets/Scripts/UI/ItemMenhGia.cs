/*
 * Shows a shop denomination: the price in VNĐ and the GEM amount with percentRate added. For
 * example, 100 at 20% gives 100 + 100*20/100 = 120 GEM.
 */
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

  public void setDataShop(ItemShopModel item)
  {
      the.text = MPHelper.FormatGameMoney(item.Money)+ " VNĐ";
      menhGia.text = MPHelper.FormatGameMoney(item.VirtualAmt+item.VirtualAmt*item.percentRate/100f) + " GEM";
  }
}
