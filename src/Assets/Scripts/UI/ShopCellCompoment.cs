/*
 * A shop cell that keeps the item's id, number and syntax strings; because setDataShop is declared
 * new, a call through an ItemMenhGia reference skips it.
 */
using UnityEngine;

public class ShopCellCompoment : ItemMenhGia
{
  public int Id;

  public long Number;

  public string Syntax1;

  public string Syntax2;

  public new void setDataShop(ItemShopModel item)
  {
      base.setDataShop(item);
      Id = item.Id;
      Number = item.Number;
      Syntax1 = item.Syntax1;
      Syntax2 = item.Syntax2;
  }
}
