// Stand-in for the PlayMaker visual-scripting add-on (HutongGames.PlayMaker, PlayMakerFSM): the
// named global variables and the FSM component's SendEvent. The state machines themselves are
// not rebuilt: SendEvent records and logs the event. Written from the callers; not the add-on's code.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmVector3
    {
        public string Name;
        public Vector3 Value;
    }

    public class FsmVariables
    {
        public static FsmVariables GlobalVariables { get; } = new FsmVariables();
        readonly Dictionary<string, FsmVector3> vector3s = new Dictionary<string, FsmVector3>();

        /// <summary>The one global of that name.</summary>
        public FsmVector3 GetFsmVector3(string name)
        {
            if (!vector3s.TryGetValue(name, out var v)) vector3s[name] = v = new FsmVector3 { Name = name };
            return v;
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    public List<string> sentEvents = new List<string>();

    public void SendEvent(string eventName)
    {
        sentEvents.Add(eventName);
        Debug.Log($"{name} FSM event {eventName}");
    }
}
