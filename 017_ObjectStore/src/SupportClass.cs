/*
 * Static helpers for structural equality of collections, dictionaries and dictionary enumerators,
 * plus a stack-trace writer and a key lookup on NameValueCollection. The object-typed Equals
 * overloads downcast the target and forward to the typed overloads, returning false when the
 * target is the wrong kind. ICollection comparison enumerates through ReverseStack, so a Stack is
 * walked in push order.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

public class SupportClass
{
    public class EqualsSupport
    {
        public static bool Equals(ICollection source, ICollection target)
        {
            bool equals = true;
            ArrayList IList1 = new ArrayList(source.GetType().GetInterfaces());
            ArrayList IList2 = new ArrayList(target.GetType().GetInterfaces());

            // Two collections are unequal when exactly one of them implements the type named by
            // this string; when both or neither do, element comparison goes ahead.
            if (IList1.Contains(Type.GetType("SupportClass+SetSupport")) &&
                !(IList2.Contains(Type.GetType("SupportClass+SetSupport"))))
            {
                equals = false;
            }
            else if (IList2.Contains(Type.GetType("SupportClass+SetSupport")) &&
                !(IList1.Contains(Type.GetType("SupportClass+SetSupport"))))
            {
                equals = false;
            }

            if (equals)
            {
                IEnumerator enum1 = ReverseStack(source);
                IEnumerator enum2 = ReverseStack(target);

                // A count mismatch fixes the result at false, but the loop still runs; it stops at
                // the end of the shorter sequence and compares items pairwise by position.
                if (source.Count != target.Count)
                    equals = false;

                while (enum1.MoveNext() && enum2.MoveNext())
                    if (!(enum1.Current.Equals(enum2.Current)))
                        equals = false;
            }

            return equals;
        }


        public static bool Equals(ICollection source, object target)
        {
            return (target is ICollection) ? Equals(source, target as ICollection) : false;
        }


        public static bool Equals(IDictionaryEnumerator source, object target)
        {
            return (target is IDictionaryEnumerator) ? Equals(source, target as IDictionaryEnumerator) : false;
        }


        public static bool Equals(IDictionary source, object target)
        {
            return (target is IDictionary ) ? Equals(source, target as IDictionary) : false;
        }

        public static bool Equals(IDictionaryEnumerator source, IDictionaryEnumerator target)
        {
            while (source.MoveNext() && target.MoveNext())
            {
                if (source.Key.Equals(target.Key))
                    if (source.Value.Equals(target.Value))
                        return true;
            }

            return false;
        }


        public static IEnumerator ReverseStack(ICollection collection)
        {
            // Only the exact Stack type is reversed. Copying a stack into an ArrayList lists the
            // top first, so after Reverse a stack pushed 1,2,3 yields 1,2,3.
            if (collection.GetType() == typeof(Stack))
            {
                ArrayList tempList = new ArrayList(collection);
                tempList.Reverse();

                return tempList.GetEnumerator();
            }
            else
                return collection.GetEnumerator();
        }

        public static bool Equals(IDictionary source, IDictionary target)
        {
            Hashtable aux1;
            IEnumerator enum1;

            // Target keys are copied into a scratch table so each source key can be struck off;
            // equal counts plus every key struck off gives true. Only keys are compared, so {a:1}
            // and {a:2} match.
            aux1 = new Hashtable(target);

            if (source.Count == aux1.Count)
            {
                enum1 = source.Keys.GetEnumerator();
                while (enum1.MoveNext())
                {
                    if (aux1.Contains(enum1.Current))
                        aux1.Remove(enum1.Current);
                    else
                        return false;
                }
            }
            else
                return false;

            if (aux1.Count == 0)
                return true;
            else
                return false;
        }
    }


    /// <summary>
    /// Writes only the trace, without the message, and flushes it.
    /// </summary>
    public static void WriteStackTrace(System.Exception throwable, System.IO.TextWriter stream)
    {
        stream.Write(throwable.StackTrace);
        stream.Flush();
    }

    public static bool ContainsKeySupport(NameValueCollection collection, string key)
    {
        bool existsKey = false;

        if (collection != null)
        {
            string[] keys = collection.AllKeys;

            // Array.IndexOf uses string equality, so the match is exact and case-sensitive
            // whatever comparer the collection has; a null collection gives false.
            existsKey = (System.Array.IndexOf(keys, key) != -1);
        }

        return existsKey;
    }
}
