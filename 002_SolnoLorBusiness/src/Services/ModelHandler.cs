using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;

namespace SolnoLor.Business.Services
{
    /// <summary>
    /// Fills entity or DTO objects from query results: each column goes to the writable property of
    /// the same name (the exact name first, else case ignored: some entities have both
    /// A_B_distinguish and a_b_distinguish), converted to the property's type. NULL columns and
    /// columns with no property are skipped.
    /// </summary>
    public static class ModelHandler<T> where T : new()
    {
        /// <summary>
        /// Every row of the first table; null when the DataSet has no table.
        /// </summary>
        public static ObservableCollection<T> FillModel(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0)
            {
                return null;
            }
            ObservableCollection<T> list = new ObservableCollection<T>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                list.Add(FillModel(dr));
            }
            return list;
        }

        public static T FillModel(DataRow dr)
        {
            if (dr == null)
            {
                return default(T);
            }
            T model = new T();
            foreach (DataColumn column in dr.Table.Columns)
            {
                PropertyInfo property = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance)
                    ?? typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                object value = dr[column];
                if (property == null || !property.CanWrite || value == DBNull.Value)
                {
                    continue;
                }
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(model, type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(value)) : Convert.ChangeType(value, type), null);
            }
            return model;
        }
    }
}
