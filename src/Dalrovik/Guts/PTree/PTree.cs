/*
 * Nested string-keyed tree addressed by dot-separated paths, where each intermediate node is
 * itself a PTree. Every public accessor funnels into PathOperation, which walks the intermediate
 * tokens and then applies the operation to the final token. Depending on the operation, a missing
 * node on the way is created, makes the call return null, or makes it throw. Typed reads pass the
 * raw result through ConvertResult, and the serialization methods move whole trees to and from
 * JSON with Newtonsoft.Json.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalrovik.Guts.PTree
{
  public class PTree : Dictionary<string, object>
  {
    #region Operations

    /// <summary>
    /// Each op decides both how PathOperation treats a missing intermediate node and what it does
    /// at the final key.
    /// </summary>
    private enum PathOp
    {
      Get,
      GetOrAdd,
      Set,
      Remove,
      RemoveSafe,
      Append,
      PopFront,
      PopBack
    }

    #endregion


    #region Constructors

    public PTree() : base() { }

    #endregion


    #region Properties

    #endregion


    #region Methods

    /// <summary>
    /// Throws for a missing path and for a stored null alike, since PathOperation returns null for
    /// both; the message includes the whole tree as JSON.
    /// </summary>
    public T Get <T> (string path)
    {
      var val = PathOperation(path, PathOp.Get, typeof(T), null);
      if (val == null)
      {
        throw new Exception("Path not found: " + path + " in ptree: " + ToJson());
      }
      return ConvertResult<T>(val);
    }

    /// <summary>
    /// Same lookup as Get, but a missing path or stored null yields defaultValue instead of
    /// throwing; conversion failures still throw.
    /// </summary>
    public T Get<T>(string path, T defaultValue)
    {
      var val = PathOperation(path, PathOp.Get, typeof(T), null);
      if (val == null)
      {
        return defaultValue;
      }
      return ConvertResult<T>(val);
    }

    /// <summary>
    /// Returns false with default(T) when the path is missing or holds null; a value that cannot
    /// convert to T still throws rather than returning false.
    /// </summary>
    public bool TryGet<T>(string path, out T value)
    {
      var val = PathOperation(path, PathOp.Get, typeof(T), null);
      if (val == null)
      {
        value = default(T);
        return false;
      }
      value = ConvertResult<T>(val);
      return true;
    }

    /// <summary>
    /// Creates missing intermediate nodes and, if the final key is missing or null, stores a new
    /// ArrayList there. An existing value that is not an IList comes back as null through the as
    /// cast and is left untouched.
    /// </summary>
    public IList GetOrAddArray(string path)
    {
      return PathOperation(path, PathOp.GetOrAdd, typeof(ArrayList), null) as IList;
    }

    public PTree GetOrAddObject(string path)
    {
      return PathOperation(path, PathOp.GetOrAdd, typeof(PTree), null) as PTree;
    }

    /// <summary>
    /// Overwrites whatever is at the final key, including a whole subtree, and creates any missing
    /// intermediate nodes.
    /// </summary>
    public void Set<T>(string path, T value)
    {
      PathOperation(path, PathOp.Set, typeof(T), value);
    }

    /// <summary>
    /// A missing key or a missing intermediate node is silently ignored.
    /// </summary>
    public void Remove(string path)
    {
      PathOperation(path, PathOp.Remove, typeof(object), null);
    }

    /// <summary>
    /// Remove the key at the given path, throws if the key does not exist
    /// </summary>
    public void RemoveSafe(string path)
    {
      PathOperation(path, PathOp.RemoveSafe, typeof(object), null);
    }

    public void Append<T>(string path, T value)
    {
      PathOperation(path, PathOp.Append, typeof(T), value);
    }

    /// <summary>
    /// Throws if any node on the path or the final list is missing, or if the list is empty.
    /// </summary>
    public void PopFront(string path)
    {
      PathOperation(path, PathOp.PopFront, typeof(object), null);
    }

    public void PopBack(string path)
    {
      PathOperation(path, PathOp.PopBack, typeof(object), null);
    }

    public object GetObject(string path)
    {
      return PathOperation(path, PathOp.Get, typeof(object), null);
    }

    /// <summary>
    /// Returns the value of this ptree path, of the type specified.
    /// Attempts to convert if the stored object is not the desired type
    /// </summary>
    public object GetObject(string path, Type type)
    {
      // A missing path gives null, which ConvertResult passes through unchanged.
      var o = GetObject(path);
      return ConvertResult(o, type);
    }

    #endregion


    #region Static Methods

    public static string[] SplitPath(string path)
    {
      return path.Split('.');
    }
    #endregion

    public override string ToString()
    {
      return "PTree";
    }

    #region Private Methods

    /// <summary>
    /// Returns null for a path with no dot, so the caller can skip splitting and treat the whole
    /// path as the final key.
    /// </summary>
    static string[] SplitPathFast(string path)
    {
      if (path.IndexOf('.') == -1)
        return null;

      return path.Split(new char[] { '.' } );
    }

    /// <summary>
    /// An existing key whose value is not a PTree yields null and is never replaced, so even the
    /// creating ops treat it like a missing node.
    /// </summary>
    PTree GetChild(string key, bool createIfMissing = false)
    {
      object val;
      if (TryGetValue(key, out val))
      {
        return val as PTree;
      }

      if (createIfMissing)
      {
        var child = new PTree();
        this[key] = child;
        return child;
      }
      return null;
    }

    object PathOperation(string path, PathOp op, Type valueType, object value)
    {
      // Only these ops create missing intermediate nodes. RemoveSafe and the pops throw on a
      // missing node, while Get and Remove return null.
      bool createMissing = (op == PathOp.GetOrAdd || op == PathOp.Set || op == PathOp.Append);
      bool throwIfMissing = (op == PathOp.RemoveSafe || op == PathOp.PopFront || op == PathOp.PopBack);

      PTree cur = this;
      string finalToken = path;

      var tokens = SplitPathFast(path);
      // Example: "a.b.c" splits into three tokens; the loop walks a and then b, and c becomes the
      // final key.
      if (tokens != null && tokens.Length > 0)
      {
        int i;
        for (i = 0; i < tokens.Length - 1; ++i)
        {
          var childPtree = cur.GetChild(tokens[i], createMissing);
          if (childPtree == null)
          {
            // RemoveSafe and the pops throw here; Get and Remove return null, and so do the
            // creating ops when a non-PTree value blocks the path.
            if (throwIfMissing)
              throw new InvalidOperationException(string.Format("missing key path {0} for op {1}", path, op.ToString()));

            return null;
          }

          cur = childPtree;
        }

        finalToken = tokens[i];
      }

      // Starts as the caller's value, so Set returns what it stored and the removals return null;
      // the other ops overwrite it below.
      object valueRef = value;

      switch (op)
      {
        case PathOp.Get:
          {
            cur.TryGetValue(finalToken, out valueRef);
            break;
          }
        case PathOp.GetOrAdd:
          {
            cur.TryGetValue(finalToken, out valueRef);
            // A key that is present with a null value is treated like a missing one and replaced.
            if (valueRef == null)
            {
              // Only PTree and ArrayList requests get a fresh container; any other type with no
              // value stores null under the key.
              if (value == null)
              {
                if (valueType == typeof(PTree))
                {
                  value = new PTree();
                }
                else if (valueType == typeof(ArrayList))
                {
                  value = new ArrayList();
                }                
              }
              cur[finalToken] = valueRef = value;
            }
            break;
          }
        case PathOp.Set:
          {
            cur[finalToken] = value;
            break;
          }
        case PathOp.RemoveSafe:
          {
            // Checked first so that a missing key throws, instead of being ignored as in Remove.
            if (!cur.ContainsKey(finalToken))
            {
              throw new InvalidOperationException(string.Format("cannot remove-safe a missing value at path {0}", path));
            }
            ((Dictionary<string, object>)cur).Remove(finalToken);
            break;
          }
        // Removing a missing key is a no-op. The cast to Dictionary selects the base Remove; an
        // uncast call would bind to this class's path Remove and recurse without end.
        case PathOp.Remove:
          {
            ((Dictionary<string, object>)cur).Remove(finalToken);
            break;
          }
        case PathOp.Append:
          {
            // A missing or null value starts a new one-element ArrayList; an existing IList of any
            // kind is appended to in place.
            cur.TryGetValue(finalToken, out valueRef);
            if (valueRef == null)
            {
              var arr = new ArrayList();
              arr.Add(value);
              cur[finalToken] = arr;
              valueRef = arr;
            }
            else if (valueRef is IList)
            {
              (valueRef as IList).Add(value);
            }
            else
            {
              throw new InvalidOperationException(string.Format("value at {0} is not an IList, cannot append", path));
            }

            break;
          }
        case PathOp.PopFront:
          {
            cur.TryGetValue(finalToken, out valueRef);
            if (valueRef == null || !(valueRef is IList))
            {
              throw new InvalidOperationException(string.Format("value at {0} is missing or is not an array, cannot pop front", path));
            }

            var arr = valueRef as IList;
            if (arr.Count == 0)
            {
              throw new InvalidOperationException(string.Format("array value at {0} is empty, cannot pop front", path));
            }

            // Removing index 0 shifts the remaining elements down; the method returns the list
            // itself, not the removed element.
            arr.RemoveAt(0);
            break;
          }
        case PathOp.PopBack:
          {
            cur.TryGetValue(finalToken, out valueRef);
            if (valueRef == null || !(valueRef is IList))
            {
              throw new InvalidOperationException(string.Format("value at {0} is missing or is not an array, cannot pop back", path));
            }

            var arr = valueRef as IList;
            if (arr.Count == 0)
            {
              throw new InvalidOperationException(string.Format("array value at {0} is empty, cannot pop back", path));
            }

            arr.RemoveAt(arr.Count - 1);
            break;
          }
      }

      // The result depends on the op: the found or created value for Get, GetOrAdd and Append, the
      // list for the pops, the new value for Set, and null for the removals.
      return valueRef;
    }


    T ConvertResult<T>(object from)
    {
      return (T)ConvertResult(from, typeof(T));
    }

    object ConvertResult(object from, Type toType)
    {
      if (from == null)
      {
        return null;
      }

      // A value of the requested type or a derived type is returned as is, so containers keep
      // their identity and callers can change them in place.
      if (toType.IsInstanceOfType(from))
      {
        return from;
      }

      if (toType.IsInterface && toType.IsAssignableFrom(from.GetType()))
      {
        return from;
      }

      // Otherwise Convert.ChangeType converts between IConvertible types; for example, a stored
      // long 42 read as int gives 42, while values outside the target range or non-convertible
      // types throw.
      return Convert.ChangeType(from, toType);
    }

    #endregion

    #region Serialization

    static public PTree Parse(string text)
    {
      // The cast throws if the top-level value is not a PTree.
      return (PTree)Guts.Serialization.Serialization.Deserialize(text);
    }

    static public PTree Parse(System.IO.TextReader reader)
    {
      return FromJsonStream(reader);
    }  

    static public PTree FromJsonStream(System.IO.TextReader textReader)
    {
      var settings = new Newtonsoft.Json.JsonSerializerSettings();
      settings.Converters.Add(new Guts.Serialization.GenericConverter());

      var serializer = Newtonsoft.Json.JsonSerializer.Create(settings);

      object ob;
      using (var jsonReader = new Guts.Serialization.JsonTextReaderWithState(textReader))
      {
        jsonReader.Serializer = serializer;
        ob = serializer.Deserialize(jsonReader, typeof(object));

        // After the object is read, any further token other than a comment means trailing text, so
        // the input is rejected rather than partly parsed.
        if (jsonReader.Read() && jsonReader.TokenType != Newtonsoft.Json.JsonToken.Comment)
        {
          throw new Newtonsoft.Json.JsonSerializationException("Additional text found in JSON string after finishing deserializing object.");
        }
      }
      return (PTree)ob;
    }

    public string ToJson(bool prettyPrint = false)
    {
      return Guts.Serialization.Serialization.Serialize(this, prettyPrint);
    }

    public void ToJsonStream(System.IO.TextWriter textWriter, bool prettyPrint = false)
    {
      using (var jsonWriter = new Guts.Serialization.JsonTextWriterWithState(textWriter))
      {
        // Unlike FromJsonStream, this serializer is created without the GenericConverter.
        var serializer = new Newtonsoft.Json.JsonSerializer();
        jsonWriter.Serializer = serializer;

        if (prettyPrint)
        {
          jsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
        }

        serializer.Serialize(jsonWriter, this);
      }
    }

    static public PTree LoadFile(string filename)
    {
      using (var reader = new System.IO.StreamReader(filename))
      {
        return PTree.Parse(reader);
      }
    }

    /// <summary>
    /// StreamWriter replaces any existing file at filename, and disposing it flushes the JSON to
    /// disk.
    /// </summary>
    public void SaveFile(string filename)
    {
      using (var writer = new System.IO.StreamWriter(filename))
      {
        ToJsonStream(writer);
      }
    }
    #endregion
  }
}
