using System.Collections.Generic;

namespace BusinessEngine
{
    /// <summary>
    /// An action a business engine offers. A composed action is run as its sub actions, each by
    /// its own target engine, under one user action.
    /// </summary>
    public interface IBusinessEngineAction
    {
        string ID { get; }
        string Description { get; }
        UndoBehaviour canUndo { get; }
        bool isComposed { get; }
        ICollection<IBusinessEngineAction> SubActions { get; }
        /// <summary>Name of the business engine that executes the action.</summary>
        string TargetBE { get; }
    }
}
