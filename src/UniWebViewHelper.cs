using UnityEngine;

public class UniWebViewHelper
{
	public static int screenHeight {
		get {
			return Screen.height;
		}
	}
	
	public static int screenWidth {
		get {
			return Screen.width;
		}
	}
	
	public static int screenScale {
		get {
			return 1;   //since android 5.0, unity prefer to resize the whole screen instead of draw more pixel in the same area
		}
	}
	
	public static string streamingAssetURLForPath(string path) {
		// The path is appended unescaped, and this asset URL form only exists on Android.
		return "file:///android_asset/" + path;
	}
}
