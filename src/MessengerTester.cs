/*
 * Registers three test handlers with Messenger when the component starts and removes the same
 * handlers when it is destroyed. Together they cover the zero-, one- and two-argument message
 * forms.
 */
using UnityEngine;

public class MessengerTester : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        Messenger.AddListener(MessageDefinition.MessageTest1, MSGTest1);
        // The explicit type argument picks the generic overload, and the method group converts to
        // Callback<int>, which matches MessageTest2's definition.
        Messenger.AddListener<int>(MessageDefinition.MessageTest2, MSGTest2);
        Messenger.AddListener<int, string>(MessageDefinition.MessageTest3, MSGTest3);
	}

    // Update is called once per frame
	void Update ()
    {
	
	}

    void OnDestroy()
    {
        // Must mirror Start, because a listener left behind on a destroyed object would still be
        // invoked by later broadcasts.
        Messenger.RemoveListener(MessageDefinition.MessageTest1, MSGTest1);
        Messenger.RemoveListener<int>(MessageDefinition.MessageTest2, MSGTest2);
        Messenger.RemoveListener<int, string>(MessageDefinition.MessageTest3, MSGTest3);
    }

    [MessengerCallback(Message=MessageDefinition.MessageTest1)]
    public void MSGTest1()
    {
        Log.Debug("HeiHei!");
    }

	[MessengerCallback(Message=MessageDefinition.MessageTest2)]
    public void MSGTest2(int p)
    {
        Log.Debug("HeiHei!~~~ " + p);
    }

	[MessengerCallback(Message=MessageDefinition.MessageTest3)]
    public void MSGTest3(int p, string str)
	{
		Log.Debug("HeiHei!~~~ " + p.ToString() + " ---- " + str);
	}
}
