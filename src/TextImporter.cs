using UnityEngine;

//kalo import txt satu satu berdasar pemisahnya
public class TextImporter : MonoBehaviour
{
	public TextAsset inputTextFile;
	public string[] outputParsedData;

	void Start()
	{
		string tempStringFile = inputTextFile.text;
		// Splits on '\n' only. CRLF files keep a '\r' at each line end, and a trailing newline
		// adds an empty last entry.
		outputParsedData = tempStringFile.Split("\n"[0]);
	}
}
