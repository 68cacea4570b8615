// Stand-in for NGUI's tweens: EventDelegate, as this project calls it.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_Callback;

    private EventDelegate(Callback callback)
    {
        m_Callback = callback;
    }

    // Adds the callback unless the list already has it.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing.m_Callback == callback)
            {
                return existing;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>
    /// Internal here, whereas NGUI's Execute is public.
    /// </summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate item in list.ToArray())
        {
            item.m_Callback();
        }
    }
}
