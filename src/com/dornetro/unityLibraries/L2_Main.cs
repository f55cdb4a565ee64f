/*
 * Drives L2.Loop each frame and flushes preferences on pause and quit. About once per second it
 * stores the frame count minus one as FPS and tracks the lowest value.
 */
using UnityEngine;

namespace com.dornetro.unityLibraries
{
	public class L2_Main : MonoBehaviour
	{
		public static bool enableLooping;

		void Start()
		{
		}

		void Update()
		{
			L2.Loop();

			FPS_frame ++;
			FPS_time += Time.deltaTime;
			if(FPS_time >= 1)
			{
				L2_Main.FPS = FPS_frame - 1;
				FPS_time = 0;
				FPS_frame = 0;
				if(minimumFPS > L2_Main.FPS)minimumFPS = L2_Main.FPS;
			}
		}

		void OnApplicationPause(bool isPause)
		{
			if(isPause)
			{
				L2.Control.OnApplicationPause();
				PreviewLabs.PlayerPrefs.Flush();
			}else{
				L2.Control.OnApplicationResume();
			}
		}

		public void OnApplicationQuit()
		{
			PreviewLabs.PlayerPrefs.Flush();
		}

		private int FPS_frame;
		private float FPS_time;
		public static int minimumFPS = 1000;
		public static int FPS;
	}
}
