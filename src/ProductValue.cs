/*
 * An attribute that carries a product's ID, name, in-app ID, type and reward. All are set in the
 * constructor and exposed read-only, and ProductEnum.GetProduct reads them from enum members.
 */
using UnityEngine;

public class ProductValue : System.Attribute
{
	string _productID;
	public string ProductID { get { return _productID; } }


	string _productName;
	public string ProductName { get { return _productName; } }

	string _inAppID;
	public string InAppID { get { return _inAppID; } }

	ProductType_InApp _productType;
	public ProductType_InApp ProductType { get { return _productType; } }

	float _reward;
	public float Reward { get { return _reward; } }

	/// <summary>
	/// The reward defaults to 0 when it is omitted.
	/// </summary>
	public ProductValue( string productID, string productName, string inAppID, ProductType_InApp productType, float reward = 0.0f ) 
	{
		_productID = productID;
		_productName = productName;
		_inAppID = inAppID;
		_productType = productType;
		_reward = reward;
	}
}
