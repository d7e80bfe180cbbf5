/*
 * A list of Contact objects built on CollectionBase, where each contact carries one ID and one
 * status per account-type slot. Lookups match a contact ID string within a single slot and return
 * the first hit. The Update methods copy status, display name or phone fields into the entries
 * found this way. IsModified is set by Add and Remove only when they change the list, and by
 * Insert every time. Nothing here clears it, so callers reset it through the setter.
 */
namespace Daltalor.BO
{
	using System;
	using System.Collections;

	public class ContactCollection:CollectionBase, ICloneable
	{
		private bool _isReadOnly = false;
		private bool _isModified = false;

		public ContactCollection()
		{}

		public bool IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				_isReadOnly = value;
			}
		}

		public bool IsModified
		{
			get
			{
				return _isModified;
			}
			set
			{
				_isModified = value;
			}
		}

		[Obsolete("Avoid using this method; it is time & memory consuming. If enumeration is needed use 'foreach' or other similar ways.")]
		public Contact[] ToArray()
		{
			return (Contact[])(InnerList.ToArray(typeof(Contact)));
		}

		public Contact this[int index] 
		{
			get 
			{
				return (Contact)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}
		}
      
		/// <summary>
		/// Scans in list order and returns the first contact whose ID in the slot numbered by
		/// accountType equals contactID, or null when none does.
		/// </summary>
		public Contact this[string contactID, AccountType accountType] 
		{
			get 
			{
				foreach (Contact pContact in List)
					if( pContact.ContactID[(int)accountType] == contactID )
						return pContact;

				return null;
			}
		}

		public int IndexOf(Contact item)
		{
			return List.IndexOf(item);
		}

		public int IndexOf(string contactID, int accountType)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i].EqualsIDByType(contactID,accountType))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// A contact already in the list is not added again. Either way the method returns its
		/// index, so adding an existing item gives back its current position.
		/// </summary>
		public int Add(Contact item)
		{    
			if (! Contains(item))
			{
				IsModified = true;
				List.Add(item);
			}
			return IndexOf(item);
		}

		public void Remove(Contact item)
		{
			if (List.Contains(item))
			{
				// Removing sets IsModified.
				IsModified = true;
				List.Remove(item);
			}
		}

		public bool Contains(Contact item) 
		{
			return List.Contains(item);
		}

		public bool Contains(string contactID, int intAccountType)
		{
			foreach (Contact pContact in List)
				if( pContact.ContactID[intAccountType] == contactID )
					return true;

			return false;
		}

		public void Insert(int index, Contact item) 
		{
			IsModified = true;
			List.Insert(index, item);
		}

		public void CopyTo(Array array, int index) {
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Both clones fill the new collection through Add, so a clone that received any contact
		/// starts with IsModified true.
		/// </summary>
		public object Clone()
		{
			ContactCollection pContactCollection = new ContactCollection();
			for (int i = 0; i < this.Count; i++)
				pContactCollection.Add(this[i]);

			return pContactCollection;
		}

		/// <summary>
		/// Both AddRange overloads call List.Add directly, so they skip the duplicate check and
		/// leave IsModified unchanged.
		/// </summary>
		public void AddRange(ContactCollection collection)
		{
			for(int i=0;i<collection.Count;i++)
				List.Add(collection[i]);
		}

		public void AddRange(Contact[] collection)
		{
			if (collection == null)
				return;

			for(int i=0;i<collection.Length;i++)
				List.Add(collection[i]);
		}

		/// <summary>
		/// Only the first contact whose ID in slot pType matches gets the new status.
		/// </summary>
		public void UpdateStatus(string pUserId, string pStatus, int pType)
		{
			foreach (Contact pContact in List)
				if( pContact.ContactID[pType] == pUserId )
				{
					pContact.Status[pType] = pStatus;
					break;
				}
		}

		/// <summary>
		/// Several slots can point to the same entry, which then gets the same name written again.
		/// </summary>
		public void UpdateDisplayName(Contact _pContact)
		{
			int[] iPositions = AllContactPositions(_pContact);

			foreach (int indx in iPositions)
				if( indx != -1 )
				{
					this[indx].DisplayName = _pContact.DisplayName;
				}
		}

		public void UpdatePhoneNumber(Contact _pContact)
		{
			int[] iPositions = AllContactPositions(_pContact);

			foreach (int indx in iPositions)
				if( indx != -1 )
				{
					this[indx].PhoneNumber = _pContact.PhoneNumber;
					this[indx].MobileNumber = _pContact.MobileNumber;
				}
		}

		[Obsolete("Use IndexOf(contactID, accountType instead.")]
		public int IndexInContactList(string contactID, int contactType)
		{
			foreach(Contact pContact in this)
				if(pContact.EqualsIDByType(contactID,contactType))
					return IndexOf(pContact);

			return -1;
		}


		/// <summary>
		/// Returns one position per account-type slot, and -1 marks a slot with no match. Because
		/// later matches overwrite earlier ones, a non-empty ID in slot 1 matching entries 2 and 5
		/// gives retValue[1] = 5.
		/// </summary>
		public int[] AllContactPositions(Contact pContact)
		{
			int[] retValue = new int[8]{-1,-1,-1,-1,-1,-1,-1,-1};

			for (int i=0; i<this.Count; i++)
            {
				Contact ctT = this[i];

				for(int j = 0; j < Enum.GetNames(typeof(AccountType)).Length; j++ )
					if (ctT.ContactID[j].Length > 0 && ctT.ContactID[j] == pContact.ContactID[j])
						retValue[j] = i;
			}

			return retValue;
		}

		public ContactCollection CloneByType(AccountType accountType)
		{
			ContactCollection retValue = new ContactCollection();

			foreach (Contact pContact in this)
				if (pContact.HasType(accountType))
					retValue.Add(pContact);

			return retValue;
		}
	}
}
