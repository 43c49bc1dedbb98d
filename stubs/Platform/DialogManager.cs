// Stand-in for the native dialog plugin's DialogManager: no native dialogs here, Clear has nothing to drop.
public class DialogManager
{
    static DialogManager instance;
    public static DialogManager Instance { get { return instance ?? (instance = new DialogManager()); } }
    public void Clear() { }
}
