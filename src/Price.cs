/*
 * Holds a unit's build price and its selling price, set through the two setters or directly.
 */
using UnityEngine;

public class Price : MonoBehaviour
{
    public int price;
    public int sellingPrice;

    public void setPrice(int price)
    {
        this.price = price;
    }

    public void setSellingPrice(int sellingPrice)
    {
        this.sellingPrice = sellingPrice;
    }
}
