/*
 * Restore task that blocks input, asks SolvoRioEngine for the paid list and ends on the next
 * OnCallFunctionComplete event, with true only when retCode is 0; Escape does not end it.
 */
using UnityEngine;
using SolvoRio.Parent;

namespace SolvoRioManagerTask
{
	public class SolvoRioManagerTask_RestorePurchase : SolvoRioManagerTask
	{
		public static bool Begin(System.Action<bool> callback)
		{
			if (!Begin<SolvoRioManagerTask_RestorePurchase>(true, false, callback))
			{
				return false;
			}
			
			SolvoRioEngine.Instance.CallFunction("getPaidList", null);
			
			return true;
		}
		
		protected override void OnBegin()
		{
			base.OnBegin();

			SolvoRioEngine.OnCallFunctionComplete += OnCallFunctionComplete;
		}

		protected override void OnEnd()
		{
			base.OnEnd();

			SolvoRioEngine.OnCallFunctionComplete -= OnCallFunctionComplete;
		}

		private void OnCallFunctionComplete(int retCode, string json)
		{
			End(retCode == 0 ? true : false);
		}
	}
}
