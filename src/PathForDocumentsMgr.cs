/*
 * Builds a file path per platform. On iPhone it trims persistentDataPath (drops the last five
 * characters, then everything from the last '/') and joins Documents and the file name. Android
 * uses persistentDataPath, and other platforms use StreamingAssets under dataPath.
 */
using UnityEngine;

public class PathForDocumentsMgr : MonoBehaviour {

	public static string pathForDocumentsFile(string filename){
		if (Application.platform == RuntimePlatform.IPhonePlayer){
			string path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android){
			string path = Application.persistentDataPath +"/";
			return System.IO.Path.Combine(path, filename);
		}
	
		else{
			string path = Application.dataPath +"/StreamingAssets/";
			return System.IO.Path.Combine(path, filename);
		}
	}
}
