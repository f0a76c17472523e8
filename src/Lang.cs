/// <summary>
/// The language MainScript starts with; nothing reads it.
/// </summary>
public class Lang {
	public Lang(string language, bool isDefault){
	}
}
