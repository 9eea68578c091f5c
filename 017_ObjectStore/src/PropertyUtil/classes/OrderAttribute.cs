using System;

namespace ObjectStore.PropertyUtil.classes
{
    /// <summary>
    /// classe di attributo utilizzata per definire l'ordine di visualizzazione dei campi dell'oggetto
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property)]
    public class OrderAttribute : System.Attribute
    {
        /// <summary>
        /// Display order for a property's field.
        /// </summary>
        int order;
        public OrderAttribute(int order)
        {
            this.order = order;
        }

        public int Order
        {
            get
            {
                return order;
            }
        }
    }
}
