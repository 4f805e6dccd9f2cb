/*
 * Provides two non-generic comparers for sorting. The first orders AvailableResources by
 * ResourceID: IDs beginning with "CC" come first, and all other IDs are treated as numeric
 * "repeater:slot" pairs. The second orders any two values that convert to int by their numeric
 * value.
 */
using System;
using System.Collections;

namespace GalroNex.RealTimeDisplay
{
    class SortComparerAr : IComparer
    {
        public int Compare(Object x, Object y)
        {
            int RetVal = 0;

            //using RepeaterId:RepeaterSlot. 
            int repId2;
            int repId1;
            int slotId1;
            int slotId2;

            String[] arry2 = null;

            // Both items must be AvailableResources, or the casts throw. Each ResourceID needs at
            // least two characters for the Substring calls below.
            AvailableResources av1 = (AvailableResources)(x);
            AvailableResources av2 = (AvailableResources)(y);


            if (av1.ResourceID == av2.ResourceID)
            {
                RetVal = 0;
                return RetVal;
            }
            //This handles that CCx is at the top
            else if (av1.ResourceID.Substring(0, 2) == "CC")
            {
                // Two CC IDs compare by ordinal string order, so "CC10" sorts before "CC2". A CC
                // ID against a non-CC ID returns -1, which keeps CC entries at the top.
                RetVal = (av2.ResourceID.Substring(0, 2) == "CC") ? String.CompareOrdinal(av1.ResourceID, av2.ResourceID) : -1;
                return RetVal;
            }
            else if (av2.ResourceID.Substring(0, 2) == "CC")
            {
                RetVal = 1;
                return RetVal;
            }
            else
            {
                // Non-CC IDs must have two numeric parts split by a colon. For example, "3:2"
                // against "10:1" compares 3 with 10 and returns a negative value; "3:1" against
                // "3:2" ties on the repeater and falls through to the slot.
                arry2 = av1.ResourceID.Split(':');
                repId1 = Convert.ToInt32(arry2[0]);
                slotId1 = Convert.ToInt32(arry2[1]);

                arry2 = av2.ResourceID.Split(':');
                repId2 = Convert.ToInt32(arry2[0]);
                slotId2 = Convert.ToInt32(arry2[1]);


                RetVal = repId1.CompareTo(repId2);
                //if they have the same repeaterid - the slotid will decide
                if (RetVal == 0)
                {
                    RetVal = slotId1.CompareTo(slotId2);
                }
            }

            return RetVal;
        }

    }

    class SortComparerInt : IComparer
    {
        public int Compare(Object x, Object y)
        {
            int RetVal = 0;

            
            // Convert.ToInt32 accepts numeric strings as well as boxed numbers, so "9" sorts
            // before "10" here, unlike an ordinal string sort.
            int num1 = Convert.ToInt32(x);
            int num2 = Convert.ToInt32(y);


            
                RetVal = num1.CompareTo(num2);
            

            return RetVal;
        }

    }
}
