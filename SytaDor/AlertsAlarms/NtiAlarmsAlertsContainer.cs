/*
 * Keeps the set of active alert indexes, numbered from 1, where index n stands for bit n-1 of a
 * 64-bit fault mask. Flags can be loaded from a mask or a list, or switched one at a time.
 * GetFlagsMask turns the indexes back into a mask. Equality compares the sorted index lists, so
 * the order in which flags were added does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace SytaDor.AlertsAlarms
{
    // Handle the OR of fault mask flags

    public class NtiAlarmsAlertsContainer
    {
        private List<int> flags = new List<int>();

        /// <summary>
        /// Walks the mask from the lowest bit and counts positions from 1. For example, mask 5
        /// (binary 101) appends indexes 1 and 3. The loop stops once no set bits remain, so a zero
        /// mask adds nothing.
        /// </summary>
        public void SetFlags(ulong flags)
        {
            int count = 0;
            while (flags > 0)
            {
                count++;
                if ((flags & 1) == 1)
                {
                    this.flags.Add(count);
                }
                flags >>= 1;
            }
        }
       

        /// <summary>
        /// Merges the given indexes into the current list and skips any index that is already
        /// present.
        /// </summary>
        public void SetFlags(List<int> flags)
        {
            foreach (int f in flags)
            {
                if (!this.flags.Contains(f))
                { 
                    this.flags.Add(f);
                }
            }

        }

        public List<int> Flags 
        {
            get{ return flags;}
            set{ flags = value;}
        }

        /// <summary>
        /// ORs one bit per stored index; for example, indexes 1 and 3 give 1 | 4 = 5.
        /// </summary>
        public ulong GetFlagsMask()
        {
            ulong mask = 0;
            foreach (int f in Flags)
            {
                mask |= GetFaultMask(f);
            }
            return mask;
        }

        public int FlagCount
        {
            get { return flags.Count; }
        }

        

        public NtiAlarmsAlertsContainer(){}

        public NtiAlarmsAlertsContainer(ulong flags)
        {
            SetFlags(flags);
        }

        public NtiAlarmsAlertsContainer(List<int> flags)
        {
            SetFlags(flags);
        }


        /// <summary>
        /// Turning a flag on adds it only if it is absent. Turning off an index that is not present
        /// leaves the list unchanged.
        /// </summary>
        public void SetFlag(int alertIndex, bool isOn)
        {
            if (isOn)
            {
                if (!flags.Contains(alertIndex))
                {
                    flags.Add(alertIndex);
                }
            }
            else
            {
                flags.Remove(alertIndex);
            }
        }

        public bool IsAlarmPresent()
        {
            return flags.Count > 0;
        }

        public bool IsFlagSet(int alertIndex)
        {
            return flags.Contains(alertIndex);
        }

        /// <summary>
        /// Index 1 maps to 2^0 = 1 and index 3 maps to 2^2 = 4. The power is computed as a double
        /// and then cast to ulong.
        /// </summary>
        private ulong GetFaultMask(int alertIndex)
        {
            return (ulong)(Math.Pow(2, alertIndex-1));
        }

        public override bool Equals(object obj)
        {
            NtiAlarmsAlertsContainer cont = obj as NtiAlarmsAlertsContainer;
            if (cont == null)
            {
                return false;
            }
            bool isEqual = true;
            // Sorting both lists first makes the comparison independent of insertion order.
            isEqual &= (this.flags.OrderBy(t => t).SequenceEqual(cont.flags.OrderBy(t => t)));
            return isEqual;
        }

    }
}
