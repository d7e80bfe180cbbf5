/*
 * Keeps a typed list of Call objects and turns the calls that have ended into a DataTable for
 * display. A call counts as ended when its Line is -1, so CallsTable skips calls still on a line.
 * GetIndexOfCall and the indexer share -1 as the "no call" value, so a lookup result can be passed
 * straight to the indexer. Building the table can change a Call, because calls with no recorded
 * start time get one when their row is made.
 */
using System;
using System.Data;
using System.Collections;


namespace Daltalor.BO_Old
{
    public class CallHistoryCollection : CollectionBase
    {

        public CallHistoryCollection()
        {
        }

        #region"CollectionBase overrided methods"

        public Call this[  int index  ] 
        {
            get  
            {
                // An index of -1 returns null instead of throwing, matching the value
                // GetIndexOfCall gives when no call is on a line.
                if (index == -1)
                {
                    return null;
                }
                return ((Call) (List[index])); 
            }
            set  { List[index] = value; }
        }


        public int IndexOf( Call item  ) 
        { 
            return List.IndexOf( item ); 
        }
  
        
        public int Add( Call item  ) 
        { 
            return List.Add( item ); 
        }

        public void ResetLine(int nLine)
        {
            // Every call on the given line is reset, not only the first one found.
            foreach (Call item in InnerList)
            {
                if (nLine == item.Line)
                {
                    item.ResetLine();
                }
            }
        }

        public void Remove( Call item  )
        { 
            List.Remove( item ); 
        }
  
        public void CopyTo( Call[] array, int index )
        { 
            List.CopyTo( array, index ); 
        }

        public void AddRange( CallHistoryCollection collection  )
        {
            for( int i = 0; i < collection.Count; i++ )
                List.Add( collection[i] );
        }

        public void AddRange( Call[] collection )  
        { 
            foreach (Call item in collection)
                List.Add( item );
        }

        public bool Contains( Call item ) 
        { 
            return List.Contains( item ); 
        }

        public void Insert( int index, Call item ) 
        { 
            List.Insert( index, item ); 
        }

        
        #endregion

        #region "Public methods"

        public DataTable CallsTable()
        {
            DataTable _callsTable = new DataTable();
            // Only ID is auto-incremented, so each added row gets the next number while the other
            // columns are filled from the call.
            AddColumn(_callsTable, "ID", Type.GetType("System.Int16"), true);
            AddColumn(_callsTable, "Type", Type.GetType("System.Int16"), false);
            AddColumn(_callsTable, "PhoneNumber", Type.GetType("System.String"), false);
            AddColumn(_callsTable, "Time", Type.GetType("System.DateTime"), false);
            AddColumn(_callsTable, "Duration", Type.GetType("System.String"), false);
            AddColumn(_callsTable, "Line", Type.GetType("System.Int16"), false);

            foreach (Call _value in InnerList)
            {
                // Calls with any Line other than -1 are still active and are left out of the
                // table.
                if (_value.Line == -1)//call has ended
                {
                    AddCallInformationsEvent(_callsTable, _value);
                }
            }
            return _callsTable;
        }

        public int GetIndexOfCall(int line)
        {
            foreach (Call call in InnerList)
            {
                if (call.Line == line)
                    return IndexOf(call);
            }
            return -1;
        }
        #endregion

        #region "Private methods"

        private void AddColumn(DataTable pTable, string pName, Type pType, bool pAutoIncrement)
        {
            DataColumn _column = new DataColumn();
            _column.ColumnName = pName;
            _column.Caption = pName;
            _column.DataType = pType;

            if (pAutoIncrement)
                _column.AutoIncrement = pAutoIncrement;

            pTable.Columns.Add(_column);

        }

       private void AddCallInformationsEvent(DataTable table, Call pCall)
        {
            DataRow _row = table.NewRow();
            
            // A start time of DateTime.MaxValue means no time was recorded; start and end are set
            // to now on the Call itself, so its duration shows as "00:00".
            if (pCall.StartTime == DateTime.MaxValue)
            {
                pCall.StartTime = DateTime.Now;
                pCall.EndTime = pCall.StartTime;
            }

            _row[1] = ((int)pCall.CallType);
            // The PhoneNumber column receives the contact name.
            _row[2] = pCall.ContactName; //string formatted
            _row[3] = pCall.StartTime;
            _row[4] = pCall.ContactID;
            string _hours;
            if (pCall.EndTime.Subtract(pCall.StartTime).Hours > 0)
            {
                _hours = MakeTime(pCall.EndTime.Subtract(pCall.StartTime).Hours) + ":";
            }
            else
            {
                _hours = "";
            }

            // Hours are shown only when above zero: 1 h 5 min 7 s gives "01:05:07" and 45 s gives
            // "00:45". This string replaces the contact id written to column 4 above.
            string _duration = _hours + MakeTime(pCall.EndTime.Subtract(pCall.StartTime).Minutes) + ":" + MakeTime(pCall.EndTime.Subtract(pCall.StartTime).Seconds);
            _row[4] = _duration;
            _row[5] = pCall.Line;
            table.Rows.Add(_row);
        }

        private string MakeTime(int pTime)
        {
            // Pads one-digit values with a leading zero, so 7 becomes "07" and 12 stays "12".
            if (pTime < 10)
            {
                return "0" + pTime.ToString();
            }
            else
            {
                return pTime.ToString();
            }
        }
        #endregion
    }

}
