/*
 * Turns a multi-binding's member ID and JWSchedulerDataObject into that person's DisplayName by
 * searching PersonsListHere for a matching PersonID. It returns an empty string when the ID is 0
 * or not an int, when the second value is not that object type, or when no person matches.
 * Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using JW_Scheduler.Models;

namespace JW_Scheduler.Helpers
{
    public class MemberNameConvertor: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A first binding value that is not a boxed int, including UnsetValue during binding
            // setup, is treated as ID 0.
            int MemberID = values[0] is int ? (int)values[0] : 0;
            // The binding must supply at least two values, or this index throws.
            JWSchedulerDataObject JWSchedulerDataObject = values[1] as JWSchedulerDataObject;

            if (MemberID != 0 && JWSchedulerDataObject != null)
            {
                // FirstOrDefault stops at the first match, so when IDs are duplicated the earliest
                // person in the list gives the name.
                Person member = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == MemberID);

                if (member != null)
                {
                    return member.DisplayName;
                }
            }

            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
