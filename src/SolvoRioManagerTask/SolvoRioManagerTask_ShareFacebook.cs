/*
 * Share task that blocks input, allows Escape, sends the target URL to SolvoRioEngine.Share and
 * ends with true when retCode is 0.
 */
using UnityEngine;
using SolvoRio.Parent;

namespace SolvoRioManagerTask
{
    public class SolvoRioManagerTask_ShareFacebook : SolvoRioManagerTask
    {
        //text : 分享文本
        //image : Base64 编码的图片
        //title : 标题
        //targetUrl : 目标地址
        public static bool Begin(string url, System.Action<bool> callback)
		{
            if (!Begin<SolvoRioManagerTask_ShareFacebook>(true, true, callback))
			{
				return false;
			}

            // The URL is concatenated into the JSON as given, with text and image left empty.
            string shareInfo = "{\"text\":\"\",\"image\":\"\",\"title\":\"Share\",\"targetUrl\":\"" + url + "\"}";
            SolvoRioEngine.Instance.Share(6, shareInfo, 3);

            return true;
		}

		protected override void OnBegin()
		{
			base.OnBegin();

            SolvoRioEngine.OnShareComplete += OnShareComplete;
		}

		protected override void OnEnd()
		{
			base.OnEnd();

            SolvoRioEngine.OnShareComplete -= OnShareComplete;
		}

        private void OnShareComplete(int retCode, string json)
        {
            End(retCode == 0);
        }

        private void OnApplicationPause(bool value)
        {
            // Returning from pause ends the task with true, whatever the share outcome.
            if (!value)
            {
                End(true);
            }
        }
    }
}
