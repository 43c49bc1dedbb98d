/// <summary>
/// Exposes a static method that takes an SDK message string; its body is empty.
/// </summary>
public class GameMain
{
	public static void setSdkMessage(string msg){
		
	}
}
