// Stand-in for the Wwise sound engine's AkSoundEngine: it plays nothing, and prints each event and state.
public static class AkSoundEngine {
    public static void PostEvent(string eventName, UnityEngine.GameObject gameObject) {
        System.Console.WriteLine("sound: " + eventName);
    }

    public static void SetState(string stateGroup, string state) {
        System.Console.WriteLine("state: " + stateGroup + " = " + state);
    }
}
