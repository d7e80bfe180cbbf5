/*
 * Tracks who is in a conference call: the host is added first at construction and again after
 * Clear, ids are kept unique on add, and the call counts as running once the list holds more than
 * one entry.
 */
using System.Collections.Generic;

namespace Daltalor.NewCall
{
    public class CallConference
    {
        private string host = "";
        private List<string> participants = new List<string>();
        
        public CallConference(string host_)
        {
            host = host_;
            participants.Add(host);
        }
        
        public string Host
        {
            get { return host; }
        }
        
        public List<string> Participants
        {
            get 
            {
                return participants;
            }
        }

        /// <summary>
        /// RemoveParticipant can also take out the host, so only the count decides.
        /// </summary>
        public bool IsRunning()
        {
            return participants.Count > 1;
        }

        public void Clear()
        {
            participants.Clear();
            participants.Add(host);
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive comparison keeps ids unique.
        /// </summary>
        public void AddParticipant(string id)
        {
            foreach (string s in participants)
            {
                if (s == id) return;
            }
            participants.Add(id);
        }
        /// <summary>
        /// Removes the first match only; an absent id changes nothing.
        /// </summary>
        public void RemoveParticipant(string id)
        {
            participants.Remove(id);
        }
    }
}
