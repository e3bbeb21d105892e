/*
 * Settable per-person record for a meeting, plus an equality comparer that treats two records as
 * the same when their directors_id strings match. The comparer ignores every other member, so
 * records that differ only in name or position collapse into one in Distinct or a HashSet built
 * with it. System.Collections.Generic supplies the IEqualityComparer<T> it implements.
 */
using System;
using System.Collections.Generic;

namespace SolnoLor.Business.Entity.SingleTable
{
    using System.Collections;

    public class directorsInfoEntity
    {
        public string meeting_id { get; set; }

        public string directors_id { get; set; }
        public decimal number_id { get; set; }

        public string directors_name { get; set; }

        public string certificate_id { get; set; }

        public decimal if_matching { get; set; }

        public string directors_position { get; set; }

        public string directors_identity { get; set; }

        public decimal attend_status { get; set; }

        public string non_attendance { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }

    public class directorsInfoComparer : IEqualityComparer<directorsInfoEntity>
    {
        public bool Equals(directorsInfoEntity x, directorsInfoEntity y)
        {
            if (ReferenceEquals(x, y)) return true;
            // A null directors_id compares equal only to another null id, in line with GetHashCode
            // mapping a null id to 0.
            return x != null && y != null && string.Equals(x.directors_id, y.directors_id);
        }

        public int GetHashCode(directorsInfoEntity obj)
        {
            // Agrees with Equals: ids equal under ordinal, case-sensitive comparison hash alike,
            // so "d1" and "D1" are different keys.
            return obj.directors_id != null ? obj.directors_id.GetHashCode() : 0;
        }
    }
}
