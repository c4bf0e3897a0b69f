using System.Collections.Generic;

public delegate void OnNotificationDelegate(Notification note);

/// <summary>
/// Hub through which the scripts post notifications to the listeners of each type.
/// </summary>
public class NotificationCenter {
	public static NotificationCenter defaultCenter = new NotificationCenter();

	private Dictionary<NotificationType, List<OnNotificationDelegate>> listeners = new Dictionary<NotificationType, List<OnNotificationDelegate>>();

	public void addListener(OnNotificationDelegate listener, NotificationType type){
		if (!listeners.ContainsKey(type))
			listeners[type] = new List<OnNotificationDelegate>();
		listeners[type].Add(listener);
	}//end addListener

	public void removeListener(OnNotificationDelegate listener, NotificationType type){
		// A new delegate for the same method and object compares equal to the one added, so it
		// removes that one.
		if (listeners.ContainsKey(type))
			listeners[type].Remove(listener);
	}//end removeListener

	public void postNotification(Notification note){
		// A copy, so listeners may add or remove themselves while the note is handled.
		if (listeners.ContainsKey(note.type))
			foreach (OnNotificationDelegate listener in listeners[note.type].ToArray())
				listener(note);
	}//end postNotification
}//end NotificationCenter class
