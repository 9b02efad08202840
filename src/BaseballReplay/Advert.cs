/*
 * Component that only stores a text string and a url string.
 */
using UnityEngine;

namespace BaseballReplay {
	public class Advert : MonoBehaviour {
		public string text;
		public string url;
	}
}
