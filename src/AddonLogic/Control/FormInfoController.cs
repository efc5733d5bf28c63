/*
 * Maps form type strings to the constant string fields that name a form's items, so that item UIDs
 * can be shown with the names that declare them. GetFormInfos scans loaded assemblies for
 * ModuleFormAdapterEx subclasses carrying B1FormAttribute and groups them by form type. When none
 * match, it falls back to the FormItems nested types that the FormType constants point to. Each
 * FormInfo reflects one items type into a table keyed by constant value, built on first access.
 * TypeExInfo flags fields naming its form and answers lookups by item UID.
 */
using SBO.AddonLogic.Model;
using SBO.ID;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SBO.AddonLogic.Control
{
    internal class FormInfoController
    {
        /// <summary>
        /// Assemblies already scanned; they are never scanned again.
        /// </summary>
        private readonly HashSet<Assembly> _assemblies = new HashSet<Assembly>();


        /// <summary>
        /// Shared fallback for button UIDs that no form-specific type declares.
        /// </summary>
        public FormInfo Common { get; } = new FormInfo(null, typeof (FormItems.Common), null, null);
        /// <summary>
        /// Reflects the FormType constants, so its Ids maps each form type string to the fields
        /// declaring it.
        /// </summary>
        private readonly FormInfo _formType = new FormInfo(null, typeof (FormType), null, null);
        /// <summary>
        /// Only adapter-based entries are stored here; the FormItems fallback is not added, so it
        /// is built again on each call for the same typeEx.
        /// </summary>
        private readonly Dictionary<string, TypeExInfo> _formTypes = new Dictionary<string, TypeExInfo>();

        public TypeExInfo GetFormInfos(string typeEx)
        {
            // Scans only assemblies loaded since the previous call, so adapters in assemblies
            // loaded later are still picked up. Assemblies already scanned are never rescanned, so
            // an assembly whose types cannot all be loaded is scanned for the types that can.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Except(_assemblies).ToList();

            _assemblies.UnionWith(assemblies);

            // Each adapter becomes a FormInfo with the adapter as both form and items type, so the
            // adapter's own nested constants become its item ids. Types without the attribute are
            // dropped, and the rest are grouped by the attribute's FormType.
            foreach (var formTypeGroup in (from a in assemblies

                                          from t in GetLoadableTypes(a)

                                          where t.IsSubclassOf(typeof(ModuleFormAdapterEx))

                                          let type = t

                                          let b1FormAttribute =
                                              (B1FormAttribute)
                                          type.GetCustomAttributes(typeof(B1FormAttribute), true).SingleOrDefault()

                                          select new FormInfo(type, type, b1FormAttribute, null) into info

                                          where info.B1FormAttribute != null

                                          select info).ToLookup(info => info.B1FormAttribute.FormType))
            {
                // An attribute with a null FormType gives a null group key, which a Dictionary key
                // cannot be, so such groups are skipped.
                if (formTypeGroup.Key == null) continue;
                try
                {
                    if (!_formTypes.TryGetValue(formTypeGroup.Key, out var formTypeInfo))
                    {
                        formTypeInfo = new TypeExInfo(formTypeGroup.Key, this);
                        _formTypes.Add(formTypeGroup.Key, formTypeInfo);
                    }

                    // Adapters from later-loaded assemblies are appended to an existing entry for
                    // the same form type.
                    formTypeInfo.AddRange(formTypeGroup);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    // The exception is written to the console and then rethrown unchanged.
                    throw;
                }
            }

            // Falls back only when no adapter declares typeEx and some FormType constant has that
            // value; if neither holds, null is returned.
            if (!_formTypes.TryGetValue(typeEx, out var value) &&
                _formType.Ids.TryGetValue(typeEx, out var formTypeFields))
            {
                value = new TypeExInfo(typeEx, this);

                foreach (var formTypeField in formTypeFields)
                {
                    // First tries the same nested path under FormItems that the field has under
                    // its outermost type. Only if that path is missing does it search FormItems at
                    // any depth for nested types named after the field, adding every match.
                    var type = GetFieldsType_FullyQualifiedName(formTypeField);

                    if (type != null)
                    {
                        value.Add(new FormInfo(null, type, null, formTypeField));
                    }
                    else
                    {
                        foreach (var formInfoType in GetFieldsType_Name(formTypeField, typeof (FormItems)))
                        {
                            value.Add(new FormInfo(null, formInfoType, null, formTypeField));
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Keeps the types that did load when some types of the assembly fail to load, so one
        /// broken type does not hide the rest.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// DeclaringTypes[0] is the outermost type and is skipped because FormItems takes its
        /// place; each later segment is followed as a nested type. Example: declaring types [outer,
        /// Sales, Order] map to FormItems.Sales.Order. A field declared directly in the outermost
        /// type maps to FormItems itself, and any missing segment gives null.
        /// </summary>
        public Type GetFieldsType_FullyQualifiedName(FormFieldInfo formTypeField)
        {
            var type = typeof (FormItems);

            var declaringTypes = formTypeField.DeclaringTypes;

            for (var i = 1; i < declaringTypes.Length; i++)
            {
                type = type.GetNestedType(declaringTypes[i]);
                if (type == null)
                {
                    return null;
                }
            }
            return type;
        }

        /// <summary>
        /// Depth-first search that yields every nested type under scope, at any depth, named like
        /// the field; each level's direct nested type is checked before descending into its nested
        /// types.
        /// </summary>
        private static IEnumerable<Type> GetFieldsType_Name(FormFieldInfo formTypeField, Type scope)
        {
            var formInfoType = scope.GetNestedType(formTypeField.FieldInfo.Name);
            if (formInfoType != null)
            {
                yield return formInfoType;
            }

            foreach (var t in scope.GetNestedTypes())
            {
                foreach (var type in GetFieldsType_Name(formTypeField, t))
                {
                    yield return type;
                }
            }
        }
    }

    /// <summary>
    /// Holds every FormInfo for one form type string and decides which of their fields name the
    /// form itself.
    /// </summary>
    internal class TypeExInfo
    {
        private readonly List<FormInfo> _formInfos = new List<FormInfo>();
        private readonly FormInfoController _formInfoController;

        public TypeExInfo(string formTypeEx, FormInfoController formInfoController)
        {
            _formInfoController = formInfoController;
            FormTypeEx = formTypeEx;
        }

        private bool _initialized;

        /// <summary>
        /// The first read initializes each FormInfo and flags, as IsFormTypeEx, every field whose
        /// constant equals FormTypeEx. The flag is set before the loop, so this work runs only
        /// once.
        /// </summary>
        public List<FormInfo> FormInfos
        {
            get
            {
                if (!_initialized)
                {
                    _initialized = true;

                    foreach (var formInfo in _formInfos)
                    {
                        formInfo.Initialize();
                        if (!formInfo.Ids.TryGetValue(FormTypeEx, out var value)) continue;
                        foreach (var formFieldInfo in value)
                        {
                            formFieldInfo.IsFormTypeEx = true;
                        }
                    }
                }

                return _formInfos;
            }
        }

        public string FormTypeEx { get; }

        public void Add(FormInfo formInfo)
        {
            _formInfos.Add(formInfo);
        }

        public void AddRange(IEnumerable<FormInfo> formInfos)
        {
            _formInfos.AddRange(formInfos);
        }

        /// <summary>
        /// Collects, across all form infos, the item-kind fields whose constant equals uid, leaving
        /// out fields flagged as the form type and fields under grid columns. A button with no
        /// match falls back to the Common ids. Returns the full names joined by commas, or an empty
        /// string when nothing matches.
        /// </summary>
        public string GetFieldNames(string uid, SAPbouiCOM.BoFormItemTypes boFormItemTypes)
        {
            var fields = FormInfos
                .SelectMany(f => f.Ids.GetValueOrDefault(uid)?.Where(i => i.IsItemTypeEx) ??
                                 Enumerable.Empty<FormFieldInfo>())
                .ToList();

            if (!fields.Any() && boFormItemTypes == SAPbouiCOM.BoFormItemTypes.it_BUTTON)
            {
                fields = _formInfoController.Common.Ids.GetValueOrDefault(uid) ?? new List<FormFieldInfo>();
            }

            return string.Join(", ", fields.Select(f => f.FullName));
        }

        /// <summary>
        /// Reads _formInfos directly, so it lists adapter types without triggering initialization;
        /// FormItems fallback entries have no FormType and are omitted.
        /// </summary>
        public string FormTypes => string.Join(", ", _formInfos.Where(f => f.FormType != null).Select(f => f.FormType.FullName));

        /// <summary>
        /// Going through FormInfos ensures the form-type flags are set before FormTypeFields
        /// filters on them.
        /// </summary>
        public string FormTypeExs
        {
            get
            {
                var ids = FormInfos.SelectMany(f => f.FormTypeFields());
                return string.Join(", ", ids.Select(id => id.FullName));
            }
        }
    }

    /// <summary>
    /// GetValueOrDefault returns null for a missing key. GetValueOrNew adds and returns an empty
    /// list, so several fields sharing one constant value share one entry.
    /// </summary>
    internal class FormFieldInfoTable : Dictionary<string, List<FormFieldInfo>>
    {
        public List<FormFieldInfo> GetValueOrDefault(string key)
        {
            TryGetValue(key, out var value);
            return value;
        }

        public List<FormFieldInfo> GetValueOrNew(string key)
        {
            if (!TryGetValue(key, out var value))
            {
                value = new List<FormFieldInfo>();
                Add(key, value);
            }
            return value;
        }
    }

    /// <summary>
    /// One items type reflected into a table from constant string value to the fields holding it.
    /// FormType is the adapter type for adapter entries and null for FormItems entries.
    /// FormTypeField is the FormType constant that led to a fallback entry.
    /// </summary>
    internal class FormInfo
    {
        public FormFieldInfo FormTypeField { get; }
        public Type ItemsType { get; }
        public Type FormType { get; }
        public B1FormAttribute B1FormAttribute { get; }

        private bool _initialized;

        public FormFieldInfoTable Ids
        {
            get
            {
                Initialize();
                return _ids;
            }
        }

        private readonly FormFieldInfoTable _ids = new FormFieldInfoTable();


        public FormInfo(Type formType, Type itemsType, B1FormAttribute b1FormAttribute, FormFieldInfo formTypeField)
        {
            if (itemsType == null)
                throw new ArgumentNullException(nameof(itemsType));

            FormTypeField = formTypeField;
            FormType = formType;
            ItemsType = itemsType;
            B1FormAttribute = b1FormAttribute;
        }

        public void Initialize()
        {
            if (_initialized) return;
            GetIds(ItemsType, ClassType.Unknown);
        }

        private void GetIds(Type type, ClassType classType)
        {
            // Set first because reading Ids below calls Initialize again; with the flag already
            // true, that call returns at once instead of recursing.
            _initialized = true;

            // Only const string fields count; static readonly strings and non-string constants are
            // ignored.
            foreach (var fieldInfo in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic)
                .Where(f => f.IsLiteral && f.FieldType == typeof (string)))
            {
                var id = (string)fieldInfo.GetValue(null);

                var fieldInfos = Ids.GetValueOrNew(id);

                // Fields under a Column or Columns type are treated as items unless the Grid bit
                // is also set. For example, Columns nested in a type whose name starts with Grid
                // gets Grid plus Column and keeps it, so IsItemTypeEx is false for its fields.
                var itemClassType =
                    ((int)classType & (int)ClassType.Column) != 0 &&
                    ((int)classType & (int)ClassType.Grid) == 0
                        ? ClassType.Item
                        : classType;

                fieldInfos.Add(new FormFieldInfo(fieldInfo, this, itemClassType));
            }

            foreach (var t in type.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                GetIds(t, GetClassType(t, classType));
            }
        }

        /// <summary>
        /// Names starting with Matrix or Grid reset the kind, and Column or Columns add the Column
        /// bit to the parent's kind. Any other name resets to Unknown, so the kind does not carry
        /// through unrelated nesting levels.
        /// </summary>
        private ClassType GetClassType(Type type, ClassType classType)
        {
            var name = type.Name;

            if (name.StartsWith("Matrix")) return ClassType.Matrix;
            if (name.StartsWith("Grid")) return ClassType.Grid;
            if (name == "Column" || name == "Columns") return classType | ClassType.Column;

            return ClassType.Unknown;
        }

        /// <summary>
        /// Yields the FormType constant that created a fallback entry, then every field flagged as
        /// naming the form; reading Ids builds the table if needed.
        /// </summary>
        public IEnumerable<FormFieldInfo> FormTypeFields()
        {
            if (FormTypeField != null)
            {
                yield return FormTypeField;
            }

            foreach (var formTypeField in Ids.SelectMany(ids => ids.Value).Where(id => id.IsFormTypeEx)
            )
            {
                yield return formTypeField;
            }
        }
    }

    internal class FormFieldInfo
    {
        private readonly FormInfo _formInfo;
        private readonly ClassType _classType;

        public FieldInfo FieldInfo { get; }

        /// <summary>
        /// Joins the declaring-type path and the field name with dots, e.g. MyForm.Items.Ok for a
        /// field Ok in nested class Items of adapter MyForm.
        /// </summary>
        public string FullName => string.Join(".", DeclaringTypes) + "." + FieldInfo.Name;
        // ReSharper disable once ReturnTypeCanBeIEnumerable.Local
        public string[] DeclaringTypes
        {
            // Walks outward from the field's declaring type and stops at the adapter type, adding
            // its short name, or at the outermost type, adding its full name with namespace. The
            // list is then reversed so the outermost type comes first.
            get
            {
                var result = new List<string>();
                var type = FieldInfo.DeclaringType;

                while (type != null)
                {
                    if (type == _formInfo.FormType)
                    {
                        result.Add(type.Name);
                        break;
                    }

                    if (type.DeclaringType == null)
                    {
                        result.Add(type.FullName);
                        break;
                    }

                    result.Add(type.Name);
                    type = type.DeclaringType;
                }

                result.Reverse();

                return result.ToArray();
            }
        }

        public bool IsFormTypeEx { get; set; }
        /// <summary>
        /// True only for fields not flagged as the form type whose class kind is Unknown or Item.
        /// </summary>
        public bool IsItemTypeEx => !IsFormTypeEx && (_classType == ClassType.Unknown || _classType == ClassType.Item);

        // ReSharper disable once ReturnTypeCanBeIEnumerable.Global
        public HashSet<SAPbouiCOM.BoFormItemTypes> FormItemType { get; } =
            new HashSet<SAPbouiCOM.BoFormItemTypes>();

        public FormFieldInfo(FieldInfo fieldInfo, FormInfo formInfo, ClassType classType)
        {
            _formInfo = formInfo;
            _classType = classType;
            FieldInfo = fieldInfo;
        }
    }
}
