/*
 * Keeps two newest-first string lists: a history capped at five entries and a collection capped at
 * fifty. Adding an entry that is already present moves it to the front instead of storing it
 * twice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ColorPanel
{
    public class CardsInfo
    {
        public List<string> colorhexlist = new List<string>();

        public List<string> historyColorlist=new List<string>();

        public void AddHistory(string history)
        {
            if (historyColorlist.Contains(history))
            {
                historyColorlist.Remove(history);
            }

            historyColorlist.Insert(0, history);
            // Each call adds at most one item, so removing index 5 trims a six-item list back to
            // five by dropping the oldest.
            if (historyColorlist.Count > 5)
            {
                historyColorlist.RemoveAt(5);
            }
        }
        public void AddCollection(string history)
        {
            if (colorhexlist.Contains(history))
            {
                colorhexlist.Remove(history);
            }

            colorhexlist.Insert(0, history);
            // Same trim as the history list but at fifty, dropping the oldest entry.
            if (colorhexlist.Count > 50)
            {
                colorhexlist.RemoveAt(50);
            }
        }
        public void DeleteCollection(string history)
        {
            if (colorhexlist.Contains(history))
            {
                colorhexlist.Remove(history);
            }
        }
    }
}
