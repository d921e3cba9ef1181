using System.Collections.Generic;
using Core.Utils;

public enum ScreenID { CHALLENGES_SCREEN }

public enum Operator { GREATER }

/// <summary>
/// Keeps the current value of each trigger. When a screen is shown, each registered observer is notified,
/// with the interest's data, for each of its interests that names that screen and whose trigger value
/// passes the interest's operator and value.
/// </summary>
public class MenuObserver : MonoSingleton<MenuObserver>
{
    public enum Triggers { SESSIONS_SINCE_UPDATE, SESSIONS_SINCE_RATING_NOT_NOW, TIMES_HIGHSCORE_BEATEN, COMPLETED_CHALLENGE }

    public interface IDelegate
    {
        void Notify(object data);
    }

    public class Interest
    {
        public ScreenID screen;
        public Triggers trigger;
        public Operator comparison;
        public int value;
        public object data;
    }

    public class Observer
    {
        public string name;
        public Interest[] interests;
        public IDelegate observerInterface;
    }

    private Dictionary<Triggers, int> m_triggerValues = new Dictionary<Triggers, int>();
    private List<Observer> m_observers = new List<Observer>();

    protected override void Init()
    {
    }

    public static Interest GenerateInterest(ScreenID screen, Triggers trigger, Operator comparison, int value, object data)
    {
        return new Interest { screen = screen, trigger = trigger, comparison = comparison, value = value, data = data };
    }

    public void RegisterInterests(Observer observer)
    {
        m_observers.Add(observer);
    }

    // Set by the game as the counts change.
    public void SetTriggerValue(Triggers trigger, int value)
    {
        m_triggerValues[trigger] = value;
    }

    // Told by the screen manager when a screen is shown.
    public void ScreenShown(ScreenID screen)
    {
        foreach (Observer observer in m_observers.ToArray())
        {
            foreach (Interest interest in observer.interests)
            {
                if (interest.screen == screen && Passes(interest))
                {
                    observer.observerInterface.Notify(interest.data);
                }
            }
        }
    }

    private bool Passes(Interest interest)
    {
        int current;
        m_triggerValues.TryGetValue(interest.trigger, out current);
        switch (interest.comparison)
        {
            case Operator.GREATER:
                return current > interest.value;
        }
        return false;
    }
}
