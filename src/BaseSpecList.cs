/*
 * Collects, by reflection, the T-typed fields of a concrete list asset into a list and an id
 * dictionary. It rebuilds them when the list is empty and on every call inside the editor, and Get
 * looks specs up by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Game
{
    [Serializable]
    public abstract class BaseSpecList<T> : ScriptableObject where T : BaseSpec
    {
        protected List<T> list = new List<T>();
        protected Dictionary<string, T> foundList = new Dictionary<string, T>();

        protected virtual void FillList()
        {
            list = new List<T>();
            foundList = new Dictionary<string, T>();

            IEnumerable<object> values = GetType()
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
                .Select(field => field.GetValue(this))
                .Where(value => value != null);

            foreach (var value in values.ToList())
            {
                // The type must match exactly, so a field holding a subclass of T is not
                // collected. Dictionary.Add throws if two specs share an Id or an Id is null.
                if (value.GetType().Equals(typeof(T)))
                {
                    list.Add((T)value);
                    foundList.Add(((T)value).Id, (T)value);
                }
            }
        }

        public virtual List<T> GetList()
        {
            if (list == null || list.Count == 0 || Application.isEditor)
            {
                FillList();
            }
            return list;
        }

        public virtual T Get(string id)
        {
            if (list == null || list.Count == 0 || Application.isEditor)
            {
                FillList();
            }

            // A null id throws from ContainsKey, and an unknown id returns null.
            if (foundList.ContainsKey(id))
            {
                return foundList[id];
            }

            foreach (var spec in list)
            {
                if (spec.Id == id)
                {
                    foundList.Add(id, spec);
                    return spec;
                }
            }

            return null;
        }
    }
}
