/*
 * Forwards a typing indicator to the chat control of the contact with the given messenger ID,
 * trying known contacts before incoming ones.
 */
using System.Windows.Forms;
using ZenvaBex;
using System.Windows;

namespace Daltalor.Client
{
    public static class ChatManager
    {
        public static void SetTyping(AccountType type, string messengerId, bool isTyping)
        {
            Contact contact = ContactsManager.GetContact(messengerId, type);
            // Casting to object forces a reference null check, ignoring any == overload on
            // Contact.
            if ((object)contact == null)
                contact = ContactsManager.GetIncomingContact(messengerId, type);
            if ((object)contact == null)
                return;
            _ctrChatControl chatControl = Messenger.Instance.GetChatControl(contact.ID);
            if (chatControl == null)
                return;
            chatControl.UpdateTypingState(isTyping);
        }
    }
}
