/*
 * Reads its settings from fixed digit positions in the GameObject's name and works out the next
 * year this entry opens. The entry button is enabled only when that year is the one after the
 * current year, it has not already been entered for that year, and the player's fieldIndex lies
 * within the event's range. Entering opens the event panel, records the opening year in EventData
 * so a second entry is refused, and shows the following opening year.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiJing : MonoBehaviour
{
    int mjIndex;
    int startYear, intervalYear, eventIndex;
    public Button EntryButton;
    public Button RefreshButton;
    public Text OpenTime;
    // Start is called before the first frame update
    void Start()
    {
        RefreshEntryButton();
        RefreshButton.onClick.AddListener(() =>
        {
            RefreshEntryButton();

        });
    }

    void RefreshEntryButton()
    {
        string name = gameObject.name;
        // The name must have digits at positions 6–8 (index), 9–12 (start year), 13–15 (interval)
        // and 16–18 (event index), so it needs at least 19 characters.
        mjIndex = System.Convert.ToInt32(name.Substring(6, 3));
        startYear = System.Convert.ToInt32(name.Substring(9, 4));
        intervalYear = System.Convert.ToInt32(name.Substring(13, 3));
        eventIndex = System.Convert.ToInt32(name.Substring(16, 3));

        int nextOpenYear = startYear;
        int lastEnteredYear = EventData.GetInstance().MiJingTimes[mjIndex];
        long[] currentDate = TimeController.instance.GetCurrentTimeArr();
        // Advances by the interval until the year is at least the current year plus one. For
        // example, start 100, interval 30 and current year 159 go 100 → 130 → 160, and 159 + 1 ==
        // 160 opens the entry. A start year above the current year plus one is kept unchanged.
        while(nextOpenYear < currentDate[0] + 1)
        {
            nextOpenYear += intervalYear;
        }
            OpenTime.text = nextOpenYear + "年";
        
        if (currentDate[0] + 1 == nextOpenYear && lastEnteredYear != nextOpenYear)
        {
            //进入游玩, 判断是否满足条件
            Event currEvent = EventData.GetInstance().eventList[eventIndex];
            int currField = Person.GetInstance().fieldIndex;

            if (currField >= currEvent.minField && currField <= currEvent.maxField)
            {
                EntryButton.interactable = true;

            }
            else 
            {
                EntryButton.interactable = false;

            }
        }
        else
            EntryButton.interactable = false;

        // Clearing first stops repeated refreshes from stacking handlers, which would otherwise
        // run the entry several times per click.
        EntryButton.onClick.RemoveAllListeners();
        EntryButton.onClick.AddListener(() =>{

            WorldController.instance.OpenEventPanel(eventIndex, true);
            EntryButton.interactable = false;

            // Storing this year makes the lastEnteredYear check fail on later refreshes, so the
            // button stays disabled until the next opening.
            EventData.GetInstance().MiJingTimes[mjIndex] = nextOpenYear;
            OpenTime.text = (nextOpenYear + intervalYear) + "年";
        });

    }
}
