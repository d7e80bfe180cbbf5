using System.Collections.Generic;

namespace ZenvaBex
{
    /// <summary>
    /// A group of the contact list with the contacts and persons filed under its name.
    /// </summary>
    public class Group
    {
        public Group(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public List<Contact> Contacts = new List<Contact>();
        public List<Person> Persons = new List<Person>();
    }
}
