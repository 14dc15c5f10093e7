/*
 * Reads the ProductValue attribute on an enum member by reflection, returning the first one found
 * or null when the member has none.
 */
using UnityEngine;

public static class ProductEnum
{
	public static ProductValue GetProduct( System.Enum value )
	{
		ProductValue productValue = null;

		System.Type type = value.GetType();
		System.Reflection.FieldInfo fieldInfo = type.GetField(value.ToString());

		ProductValue[] attributes = fieldInfo.GetCustomAttributes(typeof(ProductValue), false) as ProductValue[];

		if (attributes.Length > 0)
		{
			productValue = attributes[0];
		}

		return productValue;
	}
}
