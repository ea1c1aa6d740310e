/*
 * Purchase task that shows a full-screen overlay during an in-app payment. Begin checks login,
 * claims the single task slot with input blocked and Escape enabled, then sends the payment; by
 * then OnBegin has subscribed to OnPayComplete and started the pulsing Purchasing animation. When
 * the payment reports back, the return code picks success or failure, the overlay shows the
 * outcome for two seconds and fades out, and End passes the result to the caller. The three GUI
 * styles use lazily built one-pixel textures that OnEnd destroys.
 */
using UnityEngine;
using SolvoRio.Parent;

namespace SolvoRioManagerTask
{
	public class SolvoRioManagerTask_IAP : SolvoRioManagerTask
	{
        /// <summary>
        /// Layout in pixels: label width, main and minor label heights, and the gap between the two
        /// labels.
        /// </summary>
        private int widthLabel = 800;
        private int heightMainLabel = 130;
        private int heightMinorLabel = 35;
		private int space = 10;

		private GUIStyle _styleScreenMask;
		private GUIStyle styleScreenMask
		{
			get
			{
				if (_styleScreenMask == null)
				{
					_styleScreenMask = new GUIStyle();
                    // A one-pixel texture stretched as the background gives a solid fill; alpha 80
                    // of 255 leaves the game visible behind the mask.
                    var blackPixel = new Texture2D(1, 1); 
                    blackPixel.SetPixel(0, 0, new Color32(0, 0, 0, 80));
                    blackPixel.Apply();
					_styleScreenMask.normal.background = blackPixel;
				}
				return _styleScreenMask;
			}
		}

		private GUIStyle _styleMainLabel;
		private GUIStyle styleMainLabel
		{
			get
			{
				if (_styleMainLabel == null)
				{
					_styleMainLabel = new GUIStyle();
					
                    var blackPixel = new Texture2D(1, 1); 
                    blackPixel.SetPixel(0, 0, new Color32(245, 245, 245, 255));
                    blackPixel.Apply();
                    _styleMainLabel.normal.background = blackPixel;

					_styleMainLabel.normal.textColor = new Color32(45, 45, 45, 255);
                    _styleMainLabel.alignment = TextAnchor.MiddleCenter; 
					_styleMainLabel.fontSize = 35;
				}
				return _styleMainLabel;
			}
		}

		private GUIStyle _styleMinorLabel;
		private GUIStyle styleMinorLabel
		{
			get
			{
				if (_styleMinorLabel == null)
				{
					_styleMinorLabel = new GUIStyle();
					
                    var blackPixel = new Texture2D(1, 1); 
                    blackPixel.SetPixel(0, 0, new Color32(25, 25, 25, 255));
                    blackPixel.Apply();
                    _styleMinorLabel.normal.background = blackPixel;
					
					_styleMinorLabel.normal.textColor = new Color32(245, 245, 245, 255);
                    _styleMinorLabel.alignment = TextAnchor.MiddleCenter; 
					_styleMinorLabel.fontSize = 25;
				}
				return _styleMinorLabel;
			}
        }

		private Color labelColor;
		private string labelMainText;
		private string labelMinorText;

        public static bool Begin(string gameId, string gameName, string userId, string productId, int productPrice, System.Action<bool> callback)
        {
            if (!SolvoRioEngine.Instance.IsLogined())
            { 
                return false;
            }

            // Begin<T> runs OnBegin before returning, so the completion handler is subscribed
            // before Pay is called.
            if (!Begin<SolvoRioManagerTask_IAP>(true, true, callback))
			{
				return false;
			}

            // Values are concatenated without escaping; for gameId "g" and userId "u" the openId
            // becomes "g-1-u".
            string extra = "{\"openId\":\"" + gameId + "-1-" + userId + "\",\"channelId\":\"84\",\"adapter\":\"google\",\"moneyName\":\"" + gameName + "\",\"extra\":\"" + productId + "\"}";
            GiantPayInfo paymentInfo = new GiantPayInfo("1", productId, "inapp", productPrice, 1, extra);
			SolvoRioEngine.Instance.Pay(paymentInfo);

			return true;
		}

		protected override void OnBegin()
		{
			base.OnBegin();

			SolvoRioEngine.OnPayComplete += OnPayComplete;

			StopAllCoroutines();
			StartCoroutine(Coroutine_Beginning());
		}
		
		private void OnPayComplete(int retCode, string json)
		{
			// Only codes 0 and 20 yield true; any other code, listed or not, yields false, and an
			// unlisted one leaves the text empty in the log.
			bool result = false;
			string text = string.Empty;
			switch (retCode)
			{
				case -1: 
                    result = false;
                    text = "支付调用失败";
                    break;
				case 0:  
                    result = true;
                    text = "支付成功";
                    break;
				case 1:  
                    result = false;
                    text = "支付确认中"; 
                    break;
				case 3:  
                    result = false;
                    text = "微信H5支付"; 
                    break;
				case 11: 
                    result = false;
                    text = "支付插件初始化失败，可能是谷歌服务不可用或未登陆谷歌账号"; 
                    break;
				case 12: 
                    result = false;
                    text = "设备不支持此功能"; 
                    break;
				case 13: 
                    result = false;
                    text = "未连接 Google Play Store";
                    break;
				case 14: 
                    result = false;
                    text = "主动取消"; 
                    break;
				case 15: 
                    result = false;
                    text = "网络连接失败"; 
                    break;
				case 16: 
                    result = false;
                    text = "不支持的请求类型"; 
                    break;
				case 17: 
                    result = false;
                    text = "商品未就绪";
                    break;
				case 18: 
                    result = false;
                    text = "参数无效"; 
                    break;
				case 19: 
                    result = false;
                    text = "严重错误"; 
                    break;
				case 20: 
                    result = true;
                    text = "商品已拥有"; 
                    break;
				case 21: 
                    result = false;
                    text = "无法消耗未拥有的商品"; 
                    break;
			}
			Debug.Log("OnPayComplete, retCode = " + retCode + ". " + text + ". JSON = " + json);

			// Stopping all coroutines ends the endless Purchasing loop before the result is shown.
			StopAllCoroutines();
			StartCoroutine(Coroutine_Ending(result));
		}
		
		protected override void OnEnd()
		{
			// Destroy is deferred to the end of the frame, so the lines after base.OnEnd still run
			// on a live object.
			base.OnEnd();

			SolvoRioEngine.OnPayComplete -= OnPayComplete;
			// Reading a style getter here builds its texture if it was never drawn, so each
			// Destroy call receives a texture to release.
			Destroy(styleScreenMask.normal.background);
			Destroy(styleMainLabel.normal.background);
			Destroy(styleMinorLabel.normal.background);
		}

		private void OnGUI()
		{
            // GUI.color tints everything drawn below, so its alpha fades the mask and both labels
            // together; it is reset to white at the end so later GUI code is not tinted.
            GUI.color = labelColor;
			GUI.depth = -1;
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), GUIContent.none, styleScreenMask);
			// Centered main box: on a 1920x1080 screen it spans x 560 to 1360 and y 475 to 605;
			// the minor box starts 10 pixels lower at y 615.
			GUI.Box(new Rect(Screen.width * 0.5f - widthLabel * 0.5f, Screen.height * 0.5f - heightMainLabel * 0.5f, widthLabel, heightMainLabel), labelMainText, styleMainLabel);
			if (!string.IsNullOrEmpty(labelMinorText))
			{
				GUI.Box(new Rect(Screen.width * 0.5f - widthLabel * 0.5f, Screen.height * 0.5f + heightMainLabel * 0.5f + space, widthLabel, heightMinorLabel), labelMinorText, styleMinorLabel);
			}
            GUI.color = Color.white;
		}

        private enum TextType
        {
            Purchasing,
            Success,
            Fail,
            DontClose,
        }

        private string GetText(TextType type)
		{
            // Traditional and Simplified Chinese get their own strings, and every other language
            // gets English; null is returned only for a value outside the enum.
            if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                switch (type)
                {
                    case TextType.Purchasing: 
                        return "支付中";
                    case TextType.Success: 
                        return "支付成功!";
                    case TextType.Fail:    
                        return "支付失敗!";
                    case TextType.DontClose: 
                        return "請不要關閉遊戲";
                }
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                switch (type)
                {
                    case TextType.Purchasing: 
                        return "支付中";
                    case TextType.Success: 
                        return "支付成功!";
                    case TextType.Fail:    
                        return "支付失败!";
                    case TextType.DontClose: 
                        return "请不要关闭游戏";
                }
            }
            else
            {
                switch (type)
                {
                    case TextType.Purchasing: 
                        return "Purchasing";
                    case TextType.Success: 
                        return "Payment successful!";
                    case TextType.Fail:    
                        return "Payment failed!";
                    case TextType.DontClose: 
                        return "Do not close the app";
                }
            }
			return null;
		}

		private System.Collections.IEnumerator Coroutine_Beginning()
		{
			labelMinorText = GetText(TextType.DontClose);
            float startTime = Time.realtimeSinceStartup;
			float duration = 0f;

			while (true)
			{
				labelMainText = "   " + GetText(TextType.Purchasing);
				// Three slots show one dot per elapsed second modulo 3, padded with spaces to a
				// fixed width: one dot at 0.5 s, two at 1.5 s, three at 2.5 s, then back to one at
				// 3.5 s.
				for (int i = 0; i < 3; i++)
				{
					labelMainText += (i < duration%3) ? '.' : ' ';
				}

                // Fades in over half a second; duration is updated after this line, so the first
                // frame draws with alpha 0.
                labelColor = new Color(1, 1, 1, Mathf.Clamp01(duration*2));

                duration = Time.realtimeSinceStartup - startTime;
				yield return null;
			}
		}

		private System.Collections.IEnumerator Coroutine_Ending(bool result)
		{
			labelMainText = result ? GetText(TextType.Success) : GetText(TextType.Fail);
			labelMinorText = null;
			labelColor = Color.white;
			// Real time, so the result still ends the task while Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(2);

            float startTime = Time.realtimeSinceStartup;
			float duration = 0f;
			const float transitionTime = 0.5f;
            // Fades out linearly from alpha 1 to 0 over 0.5 s of real time before the task ends.
            while (duration < transitionTime)
            {
                labelColor = new Color(1, 1, 1, 1 - duration*2);
				duration = Time.realtimeSinceStartup - startTime;
				yield return null;
			}

			End(result);
		}
	}
}
