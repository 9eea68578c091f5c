using System;
using System.Collections;
namespace ObjectStore.Zip
{
  /// <summary>
  /// Strongly typed collection of ZipEntry.
  /// </summary>
  [Serializable()]
  public class ZipEntryCollection : CollectionBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ZipEntryCollection class.
    /// </summary>
    public ZipEntryCollection()
    { }

    /// <summary>
    /// Initializes a new instance of the ZipEntryCollection class.
    /// </summary>
    /// <param name="value">A ZipEntryCollection from which the contents are copied</param>
    public ZipEntryCollection(ZipEntryCollection value)
    {
      // Copies references to the same entries, not clones. A null argument throws
      // NullReferenceException.
      this.AddRange(value);
    }

    /// <summary>
    /// Initializes a new instance of the ZipEntryCollection class.
    /// </summary>
    /// <param name="value">An array of ZipEntry objects with which to intialize the collection</param>
    public ZipEntryCollection(ZipEntry[] value)
    {
      this.AddRange(value);
    }

    #endregion

    #region Operations

    /// <summary>
    /// Gets or sets the ZipEntry at the given index in this collection.
    /// </summary>
    public ZipEntry this[int index]
    {
      // Returns null if the slot holds something other than a ZipEntry, such as an object added
      // through the IList interface.
      get { return List[index] as ZipEntry; }
      set { List[index] = value; }
    }

    /// <summary>
    /// Adds a ZipEntry with the given value to the end of this collection.
    /// </summary>
    /// <param name="value">The ZipEntry to add.</param>
    /// <returns>The index at which the new element was inserted.</returns>
    public int Add(ZipEntry value)
    {
      // CollectionBase rejects null with ArgumentNullException.
      return (List.Add(value));
    }

    /// <summary>
    /// Copies the elements of an array to the end of this ZipEntryCollection.
    /// </summary>
    /// <param name="value">An array of type ZipEntry containing the objects to add to the collection.</param>
    public void AddRange(ZipEntry[] value)
    {
      // Entries are added one by one. A null entry throws ArgumentNullException from
      // CollectionBase, and the entries before it stay added.
      for (int i = 0; (i < value.Length); i = (i + 1))
      {
        this.Add(value[i]);
      }
    }

    /// <summary>
    /// Adds the contents of another ZipEntryCollection to the end of this collection.
    /// </summary>
    /// <param name="value">A ZipEntryCollection containing the objects to add to the collection.</param>
    public void AddRange(ZipEntryCollection value)
    {
      // Count is read again on every pass, so passing this collection itself keeps adding until
      // memory runs out.
      for (int i = 0; (i < value.Count); i = (i + 1))
      {
        this.Add(value[i]);
      }
    }

    /// <summary>
    /// Gets a value indicating whether this collection contains a specific element.
    /// </summary>
    /// <param name="value">The ZipEntry value to locate in this collection.</param>
    /// <returns>True if this collection contains the specified object; otherwise, false.</returns>
    public bool Contains(ZipEntry value)
    {
      // Contains, IndexOf and Remove find entries through their Equals method.
      return (List.Contains(value));
    }

    /// <summary>
    /// Copies this collection to a compatible one-dimensional System.Array, starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">A ZipEntry array<see cref="System.Array" /> to copy to.</param>
    /// <param name="index">The index of this collection to start copying from.</param>
    public void CopyTo(ZipEntry[] array, int index)
    {
      // index is the position in array where copying starts, not a position in this collection.
      // The whole collection is copied, so array needs room for Count items from index.
      List.CopyTo(array, index);
    }

    /// <summary>
    /// Retrieves the index of a specified ZipEntry object in this collection.
    /// </summary>
    /// <param name="value">The ZipEntry object to locate in the collection.</param>
    /// <returns>The zero-based index of the specified ZipEntry object, or -1 if the object is not found in the collection.</returns>
    public int IndexOf(ZipEntry value)
    {
      return List.IndexOf(value);
    }

    /// <summary>
    /// Inserts the specified ZipEntry value into this collection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index value to insert into.</param>
    /// <param name="value">The ZipEntry value to insert in this collection.</param>
    public void Insert(int index, ZipEntry value)
    {
      // index may range from 0 to Count, and Count appends.
      List.Insert(index, value);
    }

    /// <summary>
    /// Returns an enumerator for iterating over mappings for this collection.
    /// </summary>
    /// <returns>A ZipEntryCollection.ZipEntryEnumerator enumerator object.</returns>
    public new ZipEntryEnumerator GetEnumerator()
    {
      // Hides CollectionBase.GetEnumerator, so foreach over a ZipEntryCollection variable gets
      // typed entries. Through IEnumerable, the base enumerator is used instead.
      return new ZipEntryEnumerator(this);
    }

    /// <summary>
    /// Removes the specified ZipEntry value from this collection.
    /// </summary>
    /// <param name="value">The ZipEntry value to remove from this collection.</param>
    public void Remove(ZipEntry value)
    {
      // Throws ArgumentException when value is not in the collection.
      List.Remove(value);
    }
    #endregion

    #region Nested Classes

    /// <summary>
    /// Enumerator for the ZipEntryCollection.
    /// </summary>
    public class ZipEntryEnumerator : IEnumerator
    {
      private IEnumerator baseEnumerator;
      private IEnumerable temp;

      /// <summary>
      /// Initializes a new instance of the <see cref="ZipEntryEnumerator" /> class.
      /// </summary>
      public ZipEntryEnumerator(ZipEntryCollection mappings)
      {
        // The cast makes GetEnumerator resolve to the CollectionBase one. Calling
        // mappings.GetEnumerator() here would build new enumerators without end.
        this.temp = ((IEnumerable)(mappings));
        this.baseEnumerator = temp.GetEnumerator();
      }

      /// <summary>
      /// Gets the current element in the collection.
      /// </summary>
      /// <returns>
      /// The current element in the collection.
      /// </returns>
      public ZipEntry Current
      {
        // Yields null when the current item is not a ZipEntry.
        get { return baseEnumerator.Current as ZipEntry; }
      }

      object IEnumerator.Current
      {
        get { return baseEnumerator.Current; }
      }

      /// <summary>
      ///  Advances the enumerator to the next element in the collection.
      /// </summary>
      /// <exception cref="System.InvalidOperationException">
      /// The collection was modified after the enumerator was created.
      /// </exception>
      /// <returns>
      ///  true if the enumerator was successfully advanced to the next element; false if 
      ///  the enumerator has passed the end of the collection.
      ///  </returns>
      public bool MoveNext()
      {
        return baseEnumerator.MoveNext();
      }

      /// <summary>
      /// Behaves the same as the public member; both forward to the base enumerator.
      /// </summary>
      bool IEnumerator.MoveNext()
      {
        return baseEnumerator.MoveNext();
      }

      /// <summary>
      /// Sets the enumerator to its initial position, which is before the first element in the collection.
      /// </summary>
      /// <exception cref="System.InvalidOperationException">
      /// The collection was modified after the enumerator was created.
      /// </exception>
      public void Reset()
      {
        baseEnumerator.Reset();
      }

      void IEnumerator.Reset()
      {
        baseEnumerator.Reset();
      }
    } // nested class ZipEntryEnumerator

    #endregion
  } // class ZipEntryCollection
}
