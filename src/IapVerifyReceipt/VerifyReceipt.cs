/*
 * Serializable holder for a receipt verification result: status, detail, message, count and a
 * product list. ToString builds a multi-line dump, followed by each product's own text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IapVerifyReceipt
{
	[Serializable]
	public class VerifyReceipt
	{
		public int status;

		public string detail;

		public string message;

		public int count;

		public List<Product> product;

		/// <summary>
		/// Declared with new, so it hides object.ToString rather than overriding it; only calls
		/// made through a VerifyReceipt reference reach this version.
		/// </summary>
		public new string ToString()
		{
			StringBuilder sbBuilder = new StringBuilder("[VerifyReceipt]\n");
			sbBuilder.Append("status: " + status + "\n");
			sbBuilder.Append("detail: " + detail + "\n");
			sbBuilder.Append("message: " + message + "\n");
			sbBuilder.Append("count: " + count + "\n");
			// A null product list is skipped, so the dump then ends after the count line.
			if (product != null)
				foreach (Product products in product)
					sbBuilder.Append(products.ToString());

			return sbBuilder.ToString();
		}
	}
}
