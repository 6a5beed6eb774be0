// Stand-in for the studio's in-app billing service (InAppStore). It knows the products the game's start registers
// and answers UNPAID: a purchase attempt fails. Only a test's own call (TestMarkPurchased, TestRestorePurchases)
// marks products bought; nothing is kept between runs.
using System.Collections.Generic;
using UnityEngine;

public class InAppStore
{
	public delegate void PurchaseSucceeded(string productName);
	public delegate void RestoreSucceeded(List<string> productNames);

	// A product sold by the store; a bundle lists the products it unlocks.
	public class Product
	{
		public List<string> ProductNamesToUnlock = new List<string>();
	}

	private static InAppStore m_Instance = null;

	public PurchaseSucceeded m_PurchaseSucceeded;
	public RestoreSucceeded m_RestoreSucceeded;

	private Dictionary<string, Product> m_Products = new Dictionary<string, Product>();
	private List<string> m_PurchasedProducts = new List<string>();

	public static InAppStore Instance
	{
		get { if (m_Instance == null) { m_Instance = new InAppStore(); } return m_Instance; }
	}

	public static bool IsInstanceNull { get { return m_Instance == null; } }

	public void RegisterProduct(string productName, List<string> productNamesToUnlock = null)
	{
		Product product = new Product();
		if (productNamesToUnlock != null)
		{
			product.ProductNamesToUnlock.AddRange(productNamesToUnlock);
		}
		m_Products[productName] = product;
	}

	public Product GetProduct(string productName)
	{
		Product product;
		m_Products.TryGetValue(productName, out product);
		return product;
	}

	public Product GetUnlockableProduct(string productName)
	{
		return GetProduct(productName);
	}

	public bool IsProductUnlocked(string productName)
	{
		return m_PurchasedProducts.Contains(productName);
	}

	public void PurchaseProduct(string productName)
	{
		Debug.Log("InAppStore: purchase of " + productName + " failed (unpaid)");
	}

	public void TestMarkPurchased(string productName)
	{
		if (!m_PurchasedProducts.Contains(productName))
		{
			m_PurchasedProducts.Add(productName);
		}
		if (m_PurchaseSucceeded != null)
		{
			m_PurchaseSucceeded(productName);
		}
	}

	public void TestRestorePurchases(List<string> productNames)
	{
		foreach (string productName in productNames)
		{
			if (!m_PurchasedProducts.Contains(productName))
			{
				m_PurchasedProducts.Add(productName);
			}
		}
		if (m_RestoreSucceeded != null)
		{
			m_RestoreSucceeded(productNames);
		}
	}
}
