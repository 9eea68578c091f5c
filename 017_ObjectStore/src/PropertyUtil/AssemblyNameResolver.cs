/*
 * Maps a type to its assembly-qualified name, reading it once per type and keeping it in a static
 * dictionary shared by all callers. A null type yields an empty string and is never cached.
 */
using System;
using System.Collections.Generic;

namespace ObjectStore.PropertyUtil
{
  /// <summary>
  /// Assembly name resolver.
  /// </summary>
  public class AssemblyNameResolver
  {
    private static Dictionary<Type, string> typeAssemblyNames = new Dictionary<Type, string>();

    /// <summary>
    /// Resolve assembly name.
    /// </summary>
    /// <param name="t">Type.</param>
    /// <returns>Name.</returns>
    public static string Resolve(Type t)
    {
      string name = string.Empty;
      bool cond = t == null;
      if (cond)
        return string.Empty;

      // On a hit, the stored name is returned without reading the type again.
      cond = typeAssemblyNames.TryGetValue(t, out name);
      if (!cond)
      {
        name = t.AssemblyQualifiedName;
        typeAssemblyNames.Add(t, name);
      }

      return name;
    }
  }
}
