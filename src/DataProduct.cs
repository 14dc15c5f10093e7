/*
 * Holds the store details of one PRODUCT and whether it has been earned. The earned flag is kept
 * in PlayerPrefs under the product's ProductID key: Create reads it, Earn writes it, and SetData
 * fills in name, price and receipt.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

[System.Serializable]
public class DataProduct
{
    public PRODUCT product;
    public string name = string.Empty;
    public string localizedPrice = string.Empty;
    public string receipt = string.Empty;
    public string isoCurrencyCode = string.Empty;
    public float localizedPriceValue;
    public bool earned;

    public static DataProduct Create(PRODUCT product)
    {
        DataProduct data = new DataProduct();
        data.product = product;
        // GetInt returns 0 for a missing key, so any value other than 1 reads as not earned.
        data.earned = PlayerPrefs.GetInt( 
            ProductEnum.GetProduct(product).ProductID) == 1 ? true : false;

        return data;
    }

    public void SetData( string name,
        string localizedPriceString, string receipt, string isoCurrencyCode,
        float localizedPriceValue)
    {
        this.name = name;
        this.localizedPrice = localizedPriceString;
        this.localizedPriceValue = localizedPriceValue;
        this.receipt = receipt;
        this.isoCurrencyCode = isoCurrencyCode;
    }

    public void Earn()
    {
        // Storing 1 here is what later Create calls read back as earned.
        PlayerPrefs.SetInt( ProductEnum.GetProduct(product).ProductID, 1);
        earned = true;
    }
}
