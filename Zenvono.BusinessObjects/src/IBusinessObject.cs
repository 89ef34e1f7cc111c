using System;

namespace Zenvono.BusinessObjects
{
    /// <summary>
    /// The IBusinessObject Interface is the basic element that all business objects will implement.
    /// Key is added as a Property.
    /// Functionality is required to compare to IBusinesObjects.
    /// Equals can be called on an instance.
    /// ToString is overridden to provide a readable representaiton of all fields in the IBusinessObject Implementation.
    /// </summary>
    public interface IBusinessObject
    {
        string Key { get; }
        /// <summary>
        /// This overloads object.Equals rather than overriding it, so List.Contains and other
        /// default comparisons never call it.
        /// </summary>
        bool Equals(IBusinessObject Object);
        string ToString();
    }
}
