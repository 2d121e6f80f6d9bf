/*
 * Lock-guarded store of form fields grouped by the generic type argument they are registered
 * under, not by their runtime type. Names are unique per type, ignoring case, and lookups match
 * names the same way.
 */
using TalraLio.Client.Forms.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.Forms.Helpers
{
  public class FormFieldRegistry: IFormFieldRegistry
  {
    private readonly Dictionary<Type, List<IFormField>> _fieldRegistry;
    private readonly object _lock = new object();

    public FormFieldRegistry()
    {
      _fieldRegistry = new Dictionary<Type, List<IFormField>>();
    }

    /// <summary>
    /// Registering a second field whose FieldName matches one already under T, ignoring case,
    /// throws InvalidOperationException.
    /// </summary>
    public void Register<T>(IFormField field) where T : IFormField
    {
      lock (_lock)
      {
        if (_fieldRegistry.ContainsKey(typeof(T)))
        {
          List<IFormField> fields = _fieldRegistry[typeof(T)];
          if (fields.Any(x => string.Equals(x.FieldName, field.FieldName, StringComparison.OrdinalIgnoreCase)))
          {
            throw new InvalidOperationException($"Field with name {field.FieldName} and type {typeof(T)} already registered");
          }

          fields.Add(field);
        }
        else
        {
          _fieldRegistry.Add(typeof(T), new List<IFormField>() { field });
        }
      }
    }

    public T Retrieve<T>(string fieldName = null) where T : IFormField
    {
      List<IFormField> fields = RetrieveInternal<T>();

      if (fields == null)
      {
        return default;
      }

      // With no name given, SingleOrDefault returns the lone field under T and throws
      // InvalidOperationException if several are registered.
      IFormField field = fieldName != null ? fields.SingleOrDefault(x => string.Equals(x.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) : fields.SingleOrDefault();
      // A field stored under T need not itself be a T, so a mismatch yields default instead of a
      // cast exception.
      if (field is T typed)
      {
        return typed;
      }

      return default;
    }

    private List<IFormField> RetrieveInternal<T>()
    {
      lock (_lock)
      {
        if (_fieldRegistry.ContainsKey(typeof(T)))
        {
          return _fieldRegistry[typeof(T)];
        }
      }
        
      return null;
    }

  }
}
