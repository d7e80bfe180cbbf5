/*
 * Tracks, per contact ID, the text sent to an offline SMSG contact and refuses messages once that
 * text passes 1024 characters; seeing the contact online clears the tally.
 */
using System;
using System.Collections.Generic;

namespace Daltalor
{
    public class OfflineMessageSender
    {
        const int maxOfflineLength = 1024;

        SortedList<string, string> offlineMessages = new SortedList<string, string>();

        public bool CanSend(ZenvaBex.Contact contact, string msg)
        {
            if (contact.Type != ZenvaBex.AccountType.AccountTypeSMSG) return true;
            if (!contact.IsOffline)
            {
                offlineMessages[contact.ID] = "";
                return true;
            }
            if (offlineMessages.ContainsKey(contact.ID))
            {
                // Once over the limit, later messages are refused without being appended.
                if (offlineMessages[contact.ID].Length > maxOfflineLength) return false;
            }
            else
            {
                offlineMessages.Add(contact.ID, "");
            }
            offlineMessages[contact.ID] += msg;
            // A refused message is still counted: 1000 queued plus 30 gives 1030, over 1024.
            if (offlineMessages[contact.ID].Length > maxOfflineLength) return false;
            return true;
        }
    }
}
