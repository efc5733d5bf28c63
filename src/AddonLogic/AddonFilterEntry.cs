/*
 * Collects, for one UI event type, the form types and item UIDs that the event should be filtered
 * to, and merges repeated entries as they arrive. The constructors and both Add overloads feed one
 * shared list of form entries and a flag. An empty input at any point turns the flag off and
 * empties the list, and later non-empty Add calls then cannot refill it. EventType and Forms
 * expose the result, and Forms returns the live list, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;

namespace SBO.AddonLogic
{
    public class AddonFilterEntry
    {
        private readonly BoEventTypes _eventType;
        private readonly List<B1EventFilterForm> _forms;
        /// <summary>
        /// True once at least one form type was given; any empty input turns it off for good, after
        /// which Add ignores non-empty arrays.
        /// </summary>
        private bool _useSpecific;

        /// <summary>
        /// Each string becomes a form entry with no items; a null or empty type throws from the
        /// B1EventFilterForm constructor.
        /// </summary>
        public AddonFilterEntry(BoEventTypes eventType, params string[] formTypes) : this(eventType, formTypes.Select(x => new B1EventFilterForm(x)).ToArray())
        { }

        /// <summary>
        /// Casts the wrapper event type to BoEventTypes, which relies on the two enums having
        /// matching numeric values.
        /// </summary>
        public AddonFilterEntry(SBO.UI.B1EventTypes eventType, params string[] formTypes) : this((BoEventTypes)eventType, formTypes)
        { }

        public AddonFilterEntry(SBO.UI.B1EventTypes eventType, params B1EventFilterForm[] forms) : this((BoEventTypes)eventType, forms)
        { }

        public AddonFilterEntry(BoEventTypes eventType, params B1EventFilterForm[] forms)
        {
            _eventType = eventType;
            _forms = new List<B1EventFilterForm>();

            if (forms.Length == 0)
            {
                _useSpecific = false;
                return;
            }

            _useSpecific = true;

            foreach (var form in forms)
            {
                // An entry with an empty item list stands for the whole form. Example: A[1], then
                // A[2] gives A[1,2]; a later A with no items clears this to A[], and after that
                // A[3] adds nothing because an empty list is left alone.
                var existing = _forms.FirstOrDefault(x => x.FormType == form.FormType);
                if (existing == null)
                    _forms.Add(form);
                else if (existing.Items.Count != 0)
                {
                    if (form.Items.Count == 0)
                    {
                        // The stored entry is the caller's own object from the first add, since
                        // entries are kept by reference, so this clear also changes that object.
                        existing.Items.Clear();
                    }
                    else
                    {
                        // Skips empty UIDs and UIDs already present, so each item UID appears at
                        // most once per form type.
                        foreach (var item in form.Items.Where(x => !string.IsNullOrEmpty(x.ItemUid) && existing.Items.All(y => y.ItemUid != x.ItemUid)))
                        {
                            existing.Items.Add(item);
                        }
                    }
                }
            }
        }

        public void Add(string[] formTypes)
        {
            if (formTypes.Length == 0)
            {
                // An empty array widens the filter to every form and drops all recorded entries.
                _useSpecific = false;
                _forms.Clear();
                return;
            }

            if (_useSpecific)
            {
                // Only new, non-empty types are added; an existing entry keeps its item list
                // unchanged.
                foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && _forms.All(x => x.FormType != formType)))
                {
                    _forms.Add(new B1EventFilterForm(formType));
                }
            }
        }

        public void Add(B1EventFilterForm[] forms)
        {
            if (forms.Length == 0)
            {
                _useSpecific = false;
                _forms.Clear();
            }
            else if (_useSpecific)
            {
                // Same merge rules as the constructor loop.
                foreach (var form in forms)
                {
                    var existing = _forms.FirstOrDefault(x => x.FormType == form.FormType);
                    if (existing == null)
                        _forms.Add(form);
                    else if (existing.Items.Count != 0)
                    {
                        if (form.Items.Count == 0)
                        {
                            existing.Items.Clear();
                        }
                        else
                        {
                            foreach (var item in form.Items.Where(x => !string.IsNullOrEmpty(x.ItemUid) && existing.Items.All(y => y.ItemUid != x.ItemUid)))
                            {
                                existing.Items.Add(item);
                            }
                        }
                    }
                }
            }
        }

        public BoEventTypes EventType => _eventType;

        public List<B1EventFilterForm> Forms => _forms;

        public override string ToString()
        {
            try
            {
                return string.Format("{0} - ({1} FormTypes)", _eventType, _forms.Count);
            }
            catch
            {
                return base.ToString();
            }
        }
    }
}
