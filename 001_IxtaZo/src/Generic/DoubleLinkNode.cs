/*
 * A generic node holding a value and links to the next and previous nodes; setting Next or
 * Previous never updates the neighbouring node, so callers must keep both directions consistent.
 */
namespace IxtaZo.Generic
{

    public class DoubleLinkNode<T>
    {
        private DoubleLinkNode<T> m_lpNext;

        private DoubleLinkNode<T> m_lpPrevious;

        private T m_Value;

        public DoubleLinkNode()
        {
        }

        public DoubleLinkNode(T item)
        {
            this.Value = item;
        }

        /// <summary>
        /// After the parameterless constructor with a reference type T, Value is null and this call
        /// throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }

        public DoubleLinkNode<T> Next
        {
            get
            {
                return this.m_lpNext;
            }
            set
            {
                this.m_lpNext = value;
            }
        }

        public DoubleLinkNode<T> Previous
        {
            get
            {
                return this.m_lpPrevious;
            }
            set
            {
                this.m_lpPrevious = value;
            }
        }

        public T Value
        {
            get
            {
                return this.m_Value;
            }
            set
            {
                this.m_Value = value;
            }
        }
    }
}
