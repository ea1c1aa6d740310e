/*
 * Plain data holder for one purchase request; SolvoRio.Pay reads its six public fields and passes
 * them in order to the native pay call.
 */
using UnityEngine;

namespace SolvoRio.Parent
{
	public class GiantPayInfo  {

		public string zoneId ;
		public string productId  ;
		public string productName ;
		public int productPrice ;
		public int exchangeRate= 1  ;
		public string extra;

		public GiantPayInfo(string zId, string pId, string pName, int pPrice, int exRate, string extr)
		{
			zoneId=zId;
			productId=pId;
			productName=pName;
			productPrice=pPrice;
			exchangeRate=exRate;
			extra = extr;
		}
	}
}
