/*
 * Component holding export settings: a sequence flag, frame rate, private frame counter, trigger
 * key and output path.
 */
using UnityEngine;

namespace MegaFiers
{
    public class MegaOBJExport : MonoBehaviour
	{
		public bool			sequence = false;
		public int			framerate = 30;
		int					frame = 0;
		public KeyCode      key = KeyCode.O;
 		public string       path = "";

		public static string MeshToString(MeshFilter mf)
		{
			return "";
		}

		public static void MeshToFile(MeshFilter mf, string filename)
		{
		}
	}
}
