/*
 * Holds a person's name, group name and contact IDs, and compares two people by those values
 * regardless of the order of their contact IDs.
 */
using System;
using System.Collections.Generic;

namespace ZenvaBex {
    public class Person {
        public Person(string name) {
            this.Name = name;
            this.GroupName = string.Empty;
        }

        public string Name { get; set; }
        public string GroupName { get; set; }
        public System.Collections.Generic.List<string> ContactIDs = new System.Collections.Generic.List<string>();

        public bool Equals(Person other) {
            if (this.ContactIDs.Count != other.ContactIDs.Count)
                return false;

            if (this.Name != other.Name)
                return false;

            if(this.GroupName != other.GroupName)
                return false;

            // With the counts equal, removing the other person's IDs empties this list only if
            // each of this person's IDs appears there; a duplicate ID in this person's list makes
            // Add throw.
            SortedList<string, bool> cc = new SortedList<string, bool>();
            foreach (string c in this.ContactIDs) {
                cc.Add(c, true);
            }

            foreach (string c in other.ContactIDs) {
                cc.Remove(c);
            }

            return cc.Count == 0;
        }
    }
}
