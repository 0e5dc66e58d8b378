/*
 * Declares delegate types used across the program: parameterless callbacks, a yes/no condition,
 * and handlers taking a browser controller, session, long, string, exception details, or an
 * element identifier with a hit number.
 */
using System;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Controller;

namespace DorveRix.ZaldaTor.Utils.Delegates
{
        public delegate void NoArgumentDelegate();
        public delegate void PlayStepDelegate(IBrowserController browserController);
        /// <summary>
        /// Waiter calls one of these between its sleeps and stops early when it returns true.
        /// </summary>
        public delegate bool ConditionalDelegate();
        public delegate void UpdateViewDelegate(TransactionSession session);
        public delegate void LongDelegate(long value);
        public delegate void StringDelegate(String str);
        public delegate void BrowserExceptionInfosDelegate(BrowserExceptionInfos browserExceptionInfos);
        public delegate void ElementIdentifierAndHitnumberDelegate(ElementIdentifier elementIdentifier, int hitNumber);
}
