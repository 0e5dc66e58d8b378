/*
 * Holds an ordered list of steps together with metadata and a property list. Timeout, language and
 * manual-pause settings live in that property list as typed properties rather than as fields.
 * Steps are inserted relative to an existing step ID, looked up and removed by ID, and judged
 * after playback by their run state and time taken. The manual-pauses choice decides whether
 * ManualPauseStep instances count: VisibleStepList leaves them out while it is inactive, and the
 * failure and timing summaries read that filtered view. Clone copies metadata, steps and
 * properties so a copy can be edited or played on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model
{
    /// <summary>
    ///A Transaction is a Metadata-Object together with a collection of {@link TransactionSteps.TransactionStep}-Instances.
    /// </summary>
    public class Transaction : ICloneable
    {
        /// <summary>
        /// These two strings are the option values of the manual-pauses choice property.
        /// ManualPausesActive compares against and writes exactly these, so they must match the
        /// options added in createProperties.
        /// </summary>
        private static string MANUAL_PAUSES_ACTIVE = "manualPausesActive";
        private static string MANUAL_PAUSES_INACTIVE = "manualPausesInactive";

        private TransactionMetadata _metadata;
        private IList<TransactionStep> _stepList;
        private IList<Property> _properties;

        public TransactionMetadata Metadata
        {
            get
            {
                return _metadata;
            }
            set
            {
                _metadata = value;
            }
        }

        public IList<TransactionStep> StepList
        {
            get
            {
                return _stepList;
            }
        }

        /// <summary>
        /// When manual pauses are active this returns the live step list itself, so changes made
        /// through it reach the transaction. Otherwise it returns a newly built filtered list, and
        /// changes made to that list do not reach the transaction.
        /// </summary>
        public IList<TransactionStep> VisibleStepList
        {
            get
            {
                if (ManualPausesActive)
                {
                    return _stepList;
                }
                return stripManualPausesFrom(_stepList);
            }
        }

        /// <summary>
        /// Keeps the step order and drops every step that is a ManualPauseStep, including
        /// subclasses, since the test uses is.
        /// </summary>
        private IList<TransactionStep> stripManualPausesFrom(IList<TransactionStep> stepList)
        {
            IList<TransactionStep> visibleSteps = new List<TransactionStep>();

            foreach (TransactionStep step in stepList)
            {
                if (!(step is ManualPauseStep))
                {
                    visibleSteps.Add(step);
                }
            }

            return visibleSteps;
        }

        public bool IsEmpty
        {
            get
            {
                return StepList.Count == 0;
            }
        }

        /// <summary>
        /// Folds every step of the full list, manual pauses included, with &amp;=, so a single step
        /// not in OK makes this false, and an empty list gives true.
        /// </summary>
        public bool WasSuccessfullyPlayed
        {
            get {
                bool successful = true;
                foreach (TransactionStep step in _stepList) 
                {
                    successful &= TransactionStep.RunState.OK.Equals(step.State);
                }
                return successful;
            }
        }


        /// <summary>
        /// Reads and writes the manual-pauses choice in the property list. If a list assigned
        /// through Properties lacks that entry as a ChoiceProperty, the as cast yields null and the
        /// access throws.
        /// </summary>
        public bool ManualPausesActive
        {
            get {
                ChoiceProperty manualPausesType = PropertyUtil.GetProperty(PropertyKeys.TransactionStepProperty_manualPausesType, _properties) as ChoiceProperty;
                return manualPausesType.Value == MANUAL_PAUSES_ACTIVE;
            }
            set {
                ChoiceProperty manualPausesType = PropertyUtil.GetProperty(PropertyKeys.TransactionStepProperty_manualPausesType, _properties) as ChoiceProperty;
                manualPausesType.Value = value ? MANUAL_PAUSES_ACTIVE : MANUAL_PAUSES_INACTIVE;
            }
        }

        /// <summary>
        /// Passes the language choice value straight through; the default property list offers the
        /// options "de" and "en".
        /// </summary>
        public string Language
        {
            get
            {
                ChoiceProperty languageType = PropertyUtil.GetProperty(PropertyKeys.TransactionStepProperty_languageType, _properties) as ChoiceProperty;
                return languageType.Value;
            }
            set
            {
                ChoiceProperty languageType = PropertyUtil.GetProperty(PropertyKeys.TransactionStepProperty_languageType, _properties) as ChoiceProperty;
                languageType.Value = value;
            }
        }

        /// <summary>
        /// The timeout is stored as text in an AtomicProperty. The getter throws FormatException
        /// when that text is not an integer, and the setter writes the number back with ToString.
        /// </summary>
        public int TimeOut
        {
            get
            {
                AtomicProperty<string> timeoutProperty = PropertyUtil.GetProperty(PropertyKeys.Property_timeout, _properties) as AtomicProperty<string>;
                return Int32.Parse(timeoutProperty.Value);
            }
            set
            {
                ((PropertyUtil.GetProperty(PropertyKeys.Property_timeout, this.Properties)) as AtomicProperty<string>).Value = value.ToString();
            }
        }

        /// <summary>
        /// Derived from TimeOut through DateTimeUtil.SecondsToMilliseconds and then narrowed to
        /// int.
        /// </summary>
        public int TimeOutMs
        {
            get {
                return (int) DateTimeUtil.SecondsToMilliseconds(TimeOut);
            }
        }

        public IList<Property> Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }


        /// <summary>
        /// Starts with no steps, fresh metadata and the default property set, so the
        /// property-backed accessors work on a new instance.
        /// </summary>
        public Transaction()
            : base()
        {
            _stepList = new List<TransactionStep>();
            _metadata = new TransactionMetadata();
            createProperties();
        }

        private void createProperties()
        {
            _properties = new List<Property>();
            _properties.Add(new AtomicProperty<string>(PropertyKeys.Property_timeout, "60", new IntegerChecker(false, 10, 200)));
            ChoiceProperty languageType = new ChoiceProperty(PropertyKeys.TransactionStepProperty_languageType, 0);
            languageType.Add("de");
            languageType.Add("en");
            _properties.Add(languageType);
            ChoiceProperty manualPauses = new ChoiceProperty(PropertyKeys.TransactionStepProperty_manualPausesType, 0);
            manualPauses.Add(MANUAL_PAUSES_ACTIVE);
            manualPauses.Add(MANUAL_PAUSES_INACTIVE);
            // Index 1 is the second option added, MANUAL_PAUSES_INACTIVE, so a new transaction
            // hides manual pause steps until ManualPausesActive is set.
            manualPauses.SelectedIndex = 1;
            _properties.Add(manualPauses);
        }

        /// <summary>
        /// A null insertAfterId appends the step at the end. Otherwise the step goes right after
        /// the step with that ID: with IDs [5, 7, 9] and insertAfterId 7, GetIndexById gives 1 and
        /// the new step lands at index 2, giving [5, 7, new, 9]. An unknown ID makes GetIndexById
        /// throw KeyNotFoundException before anything is inserted.
        /// </summary>
        public void Add(TransactionStep transactionStep, Int64? insertAfterId)
        {
            if (insertAfterId == null)
            {
                _stepList.Add(transactionStep);
            }
            else
            {
                int index = GetIndexById(insertAfterId.Value);
                _stepList.Insert(index + 1, transactionStep);
            }
        }

        /// <summary>
        /// Gets the index for the step with the specified ID.
        /// </summary>
        /// <param name="id">ID of the step.</param>
        /// <returns>The index of the step with the specified ID.</returns>
        public int GetIndexById(long id)
        {
            // Linear scan that returns the first match, so when IDs are duplicated only the
            // earliest step is found.
            for (int index = 0; index < _stepList.Count; index++)
            {
                if (id.Equals(_stepList.ElementAt(index).Id))
                {
                    return index;
                }
            }
            throw new KeyNotFoundException("stepList does not contain a step with ID " + id.ToString() + "!");
        }

        /// <summary>
        /// Removes the step with the specified ID.
        /// </summary>
        /// <param name="id">ID of the step to remove.</param>
        public void RemoveStepById(long id)
        {
            // If the ID is absent, GetIndexById throws KeyNotFoundException and the list is left
            // unchanged.
            int index = GetIndexById(id);
            _stepList.RemoveAt(index);
        }

        /// <summary>
        /// Finds the step with the specified ID.
        /// </summary>
        /// <param name="id">ID of the step to retrieve.</param>
        public TransactionStep GetStepById(long id)
        {
            // Searches the full list, manual pauses included. Unlike GetIndexById, a missing ID
            // yields null here rather than an exception.
            foreach (TransactionStep step in _stepList)
            {
                if (step.Id == id)
                {
                    return step;
                }
            }
            return null;
        }

        /// <summary>
        /// True when no visible step has a state other than OK. While manual pauses are hidden
        /// their states do not affect this result, unlike WasSuccessfullyPlayed.
        /// </summary>
        public bool IsOverallResultOk()
        {
              return GetFirstFailingStep() == null;
        }

        public TransactionStep GetFirstFailingStep()
        {
            // A State of null, NOT_RUN, RUNNING or ERROR all count as failing here; the first such
            // step in visible order is returned.
            foreach (TransactionStep step in VisibleStepList)
            {
                if (!TransactionStep.RunState.OK.Equals(step.State))
                {
                    return step;
                }
            }
            return null;
        }

        /// <summary>
        /// Sums TimeTakenMs over the visible steps and skips steps with no recorded time. For
        /// example, times of 120, null and 30 give 150.
        /// </summary>
        public long GetTimeTakenMs()
        {
            long timeTaken = 0;
            foreach (TransactionStep step in VisibleStepList)
            {
                if (step.TimeTakenMs != null)
                {
                    timeTaken += (long)step.TimeTakenMs;
                }
            }
            return timeTaken;
        }
		
		public object Clone()
		{
			// The new Transaction builds default properties, which are then replaced by the copy
			// of this instance's list further down.
			Transaction clone = new Transaction();
			clone._metadata = _metadata.Clone();
			foreach(TransactionStep step in _stepList)
			{
				// Each step is cloned on its own, so the copy gets separate step objects and the
				// originals are not shared.
				clone._stepList.Add((TransactionStep)step.Clone());
			}
            clone._properties = PropertyUtil.CopyPropertyList(_properties);
			return clone;
		}
    }
}
