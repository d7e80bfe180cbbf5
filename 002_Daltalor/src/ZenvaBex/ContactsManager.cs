using System;
using System.Collections.Generic;

namespace ZenvaBex
{
    /// <summary>
    /// The contact list of the signed-in user: contacts, the persons that join several contacts,
    /// the contacts met outside the list (IncomingContacts) and the ignored "id@@@type" entries.
    /// </summary>
    public static class ContactsManager
    {
        private static List<Contact> contacts = new List<Contact>();
        private static List<Person> persons = new List<Person>();

        public static List<string> IgnoredContacts = new List<string>();
        public static List<Contact> IncomingContacts = new List<Contact>();

        /// <summary>
        /// A copy, so callers may walk it while the list changes.
        /// </summary>
        public static List<Contact> Contacts
        {
            get { lock (contacts) return new List<Contact>(contacts); }
        }

        public static List<Person> Persons
        {
            get { lock (persons) return new List<Person>(persons); }
        }

        /// <summary>
        /// Adds the contact, replacing one with the same ID; it leaves the incoming contacts.
        /// </summary>
        public static void AddContact(Contact contact)
        {
            lock (contacts)
            {
                contacts.RemoveAll(c => c.ID == contact.ID);
                contacts.Add(contact);
            }
            lock (IncomingContacts)
                IncomingContacts.RemoveAll(c => c.ID == contact.ID);
        }

        public static void AddPerson(Person person)
        {
            lock (persons)
                persons.Add(person);
        }

        /// <summary>
        /// Whether the contact is one met outside the list (Messenger.Chat.cs then shows "not in your list").
        /// </summary>
        public static bool Contains(Contact contact)
        {
            lock (IncomingContacts)
                return IncomingContacts.Contains(contact);
        }

        /// <summary>
        /// Removes the contact and its ID from the persons that held it.
        /// </summary>
        public static void DeleteContact(Contact contact)
        {
            lock (contacts)
                contacts.RemoveAll(c => c.ID == contact.ID);
            lock (persons)
                foreach (Person p in persons)
                    p.ContactIDs.Remove(contact.ID);
        }

        public static void DeletePerson(Person person)
        {
            lock (persons)
                persons.Remove(person);
        }

        public static void DeleteAllContacts()
        {
            lock (contacts)
                contacts.Clear();
            lock (persons)
                persons.Clear();
            lock (IncomingContacts)
                IncomingContacts.Clear();
            lock (IgnoredContacts)
                IgnoredContacts.Clear();
        }

        public static Contact GetContact(string id)
        {
            lock (contacts)
                return contacts.Find(c => c.ID == id);
        }

        public static Contact GetContact(string messengerID, AccountType type)
        {
            lock (contacts)
                return contacts.Find(c => c.Type == type && string.Equals(c.MessengerID, messengerID, StringComparison.OrdinalIgnoreCase));
        }

        public static Contact GetIncomingContact(string id)
        {
            lock (IncomingContacts)
                return IncomingContacts.Find(c => c.ID == id);
        }

        public static Contact GetIncomingContact(string messengerID, AccountType type)
        {
            lock (IncomingContacts)
                return IncomingContacts.Find(c => c.Type == type && string.Equals(c.MessengerID, messengerID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The person's first contact of that type, or null.
        /// </summary>
        public static Contact GetContactFromPerson(Person person, AccountType type)
        {
            foreach (string id in person.ContactIDs)
            {
                Contact c = GetContact(id);
                if (c != null && c.Type == type)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// The person's phone-book contact, else the first of its contacts that has a number.
        /// </summary>
        public static Contact GetPhoneContactFromPerson(Person person)
        {
            Contact agenda = GetContactFromPerson(person, AccountType.Agenda);
            if (agenda != null)
                return agenda;
            foreach (string id in person.ContactIDs)
            {
                Contact c = GetContact(id);
                if (c != null && (!string.IsNullOrEmpty(c.PhoneNumber) || !string.IsNullOrEmpty(c.MobileNumber)))
                    return c;
            }
            return null;
        }

        public static int GetContactsNumber()
        {
            lock (contacts)
                return contacts.Count;
        }

        public static int GetPersonsNumber()
        {
            lock (persons)
                return persons.Count;
        }

        /// <summary>
        /// The groups named by the contacts and persons, in name order.
        /// </summary>
        public static List<Group> GetGroups()
        {
            SortedList<string, Group> groups = new SortedList<string, Group>(StringComparer.OrdinalIgnoreCase);
            foreach (Contact c in Contacts)
                GroupOf(groups, c.GroupName).Contacts.Add(c);
            foreach (Person p in Persons)
                GroupOf(groups, p.GroupName).Persons.Add(p);
            return new List<Group>(groups.Values);
        }

        private static Group GroupOf(SortedList<string, Group> groups, string name)
        {
            name = name ?? "";
            if (!groups.ContainsKey(name))
                groups.Add(name, new Group(name));
            return groups[name];
        }

        /// <summary>
        /// Files the contact under the new group and saves it on the web service.
        /// </summary>
        public static void MoveContactToGroup(Contact contact, string fromGroup, string toGroup)
        {
            if (contact == null)
                return;
            contact.GroupName = toGroup;
            NetworkManager.SaveContact(contact);
        }

        public static void MovePersonToGroup(Person person, string fromGroup, string toGroup)
        {
            if (person == null)
                return;
            person.GroupName = toGroup;
            NetworkManager.SavePersons();
        }

        /// <summary>
        /// Fetches again the avatar of the Daltalor contact, whose picture changed.
        /// </summary>
        public static void ResetContactAvatar(string messengerID)
        {
            Contact c = GetContact(messengerID, AccountType.Daltalor);
            if (c != null)
                c.Avatar = NetworkManager.GetAvatar(messengerID);
        }
    }
}
