/*
 * Abstract base for every transaction step. It holds the step's ID, a property list whose first
 * entry is the name, and the results of the last play: run state, exception and time taken.
 * Subclasses add their own properties in their constructors and implement GetTypeKey and Play.
 * ResultCode turns the recorded results into a number, and Clone gives each copy its own property
 * list.
 */
using System;
using System.Collections.Generic;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model.TransactionSteps
{
    /// <summary>
    /// A Step with a specific role in a Transaction. Every step consists of a name and may contain additional information (implemented by a list of {@link Property} instances).
    /// </summary>
    public abstract class TransactionStep : ICloneable
    {
        public enum RunState 
        {
            NOT_RUN, RUNNING, OK, ERROR
        }

        private long _id;
        private IList<Property> _properties;
        private ZaldaTorException _exception;
        private RunState? _state;
        private long? _timeTakenMs;

        /// <summary>
        /// Maps the results to a code: no state, NOT_RUN and RUNNING give -1, OK gives 0, and ERROR
        /// gives the stored exception's ErrorCodeForResultFile. ERROR therefore needs an exception
        /// to be set, which the Exception setter provides when it sets that state.
        /// </summary>
        public int ResultCode
        {
            get
            {
                switch(_state)
                {
                    case null:
                    case RunState.NOT_RUN:
                    case RunState.RUNNING:
                        return -1;
                    case RunState.OK:
                        return 0;
                    case RunState.ERROR:
                        return (int) _exception.ErrorCodeForResultFile;
                    default:
                        throw new IllegalStateException("Unbekannter RunningState '" + _state.ToString() + "'!");
                }
            }
        }
            
                
        /// <summary>
        /// Gets the type key of this step.
        /// </summary>
        public abstract string GetTypeKey();

        /// <summary>
        /// Replays the action of this step.
        /// </summary>
        /// <param name="browserController">BrowserController to use, possibly not null</param>
        /// <exception cref="FailureException">thrown if the play of this step failed</exception>
        public abstract void Play(IBrowserController browserController);

        public virtual long Id 
        {
            get {
                return _id;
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

        public virtual string Name
        {
            get 
            {
                return (GetProperty(PropertyKeys.TransactionStepProperty_name) as AtomicProperty<string>).Value;
            }
            set
            {
                (GetProperty(PropertyKeys.TransactionStepProperty_name) as AtomicProperty<string>).Value = value;
            }
        }

        /// <summary>
        /// Setting a non-null exception also sets State to ERROR. Setting null clears only the
        /// exception and leaves State as it was.
        /// </summary>
        public virtual ZaldaTorException Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
                if(_exception != null)
                {
                    State = RunState.ERROR;
                }
            }
        }

        public RunState? State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public long? TimeTakenMs
        {
            get
            {
                return _timeTakenMs;
            }
            set
            {
                _timeTakenMs = value;
            }
        }

        public TransactionStep(long id, string name)
        {
            _id = id;
            _properties = new List<Property>();
            _properties.Add(new AtomicProperty<string>(PropertyKeys.TransactionStepProperty_name, name, new PeacefulChecker<string>()));
	        // Because ResetPlayResults is virtual, an override such as StopWatchStep's runs here,
	        // before the subclass constructor body.
	        ResetPlayResults();

	    }

        public TransactionStep()
	    {

        }

        /// <summary>
        /// Delegates to PropertyUtil on this step's own list. Subclass accessors cast the result
        /// with as, so a missing key ends in a null reference when they read Value.
        /// </summary>
        public Property GetProperty(string key)
        {
            return PropertyUtil.GetProperty(key, _properties);
        }

        /// <summary>
        /// Overrides must call this base method so that the common results are cleared as well.
        /// </summary>
        public virtual void ResetPlayResults()
        {
            _exception = null;
            _state = null;
            _timeTakenMs = null;
        }

        public object Clone()
        {
            // MemberwiseClone copies the ID, state and time taken. The property list, and the
            // exception when there is one, are then replaced with copies so the clone does not
            // share those references.
            TransactionStep clone = (TransactionStep) this.MemberwiseClone();
            clone._properties = PropertyUtil.CopyPropertyList(_properties);
            if(_exception != null) {
                clone._exception = (ZaldaTorException) _exception.Clone();
            }
            return clone;
        }

        public override string ToString()
        {
            // For example, a step named Login with ID 3 of the open-URL type prints
            // TransactionStep 'Login' (id=3, type=transactionStep_openUrl).
            return "TransactionStep '" + Name + "' (id=" + Id + ", type=" + GetTypeKey() +")";
        }
    } 
}
