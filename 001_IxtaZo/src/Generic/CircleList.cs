/*
 * Keeps items in a doubly linked ring. AddLast and Remove keep it closed, so the last node's Next
 * is First and First's Previous is the last node. The ring has no end, so every walk is bounded by
 * Count rather than by reaching null. Find, ToString and the indexer move a shared cursor from
 * First or Last, while the enumerator walks with its own locals.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxtaZo.Generic
{
    /// <summary>
    /// 双向循环列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CircleList<T> : IEnumerable<T>
    {
        #region 成员变量
        /// <summary>
        /// Number of nodes in the ring; every traversal stops after this many steps.
        /// </summary>
        int count;
        DoubleLinkNode<T> first, last;
        #endregion

        #region 属性
        /// <summary>
        /// 节点总个数
        /// </summary>
        public int Count
        {
            get { return count; }
            private set { count = value; }
        }
        /// <summary>
        /// 首节点
        /// </summary>
        public DoubleLinkNode<T> First
        {
            get { return first; }
            private set { first = value; }
        }

        /// <summary>
        /// 最后一个节点
        /// </summary>
        public DoubleLinkNode<T> Last
        {
            get { return last; }
            private set { last = value; }
        } 
        #endregion

        #region 方法
        /// <summary>
        /// 添加新的结点到最后
        /// </summary>
        /// <param name="node"></param>
        public void AddLast(DoubleLinkNode<T> node)
        {
            // For the first node, both ends are set to that node, so the linking below points it
            // at itself and its Next and Previous are the node.
            if (Last == null)
            {
                Last = node;
            }
            if (First == null)
            {
                First = node;

            }
            // Links the new node after the old Last and before First, then makes it Last. With A
            // already present, adding B gives A.Next = B, B.Next = A and A.Previous = B.
            Last.Next = node;
            node.Previous = Last;
            Last = node;
            node.Next = First;
            First.Previous = node;
            Count++;
            Last.Next = First;


        }

        /// <summary>
        /// 添加新的元素到最后
        /// </summary>
        /// <param name="item"></param>
        public void AddLast(T item)
        {
            DoubleLinkNode<T> node = new DoubleLinkNode<T>(item);
            AddLast(node);
        }

        /// <summary>
        /// 清空结点
        /// </summary>
        public void Clear()
        {
            // Only the list's references are dropped; the nodes keep their links to one another.
            Count = 0;
            First = null;
            Last = null;
        }

        /// <summary>
        /// Shared cursor state used by Find, ToString and the indexer; the enumerator keeps its own,
        /// so these may be called inside a foreach.
        /// </summary>
        DoubleLinkNode<T> current;
        int currentIndex = 0;
        /// <summary>
        /// 查找结点
        /// </summary>
        /// <param name="match">查询表达式</param>
        /// <returns></returns>
        public DoubleLinkNode<T> Find(Predicate<DoubleLinkNode<T>> match)
        {
            // Each search restarts from First and checks at most Count nodes, returning the first
            // match in list order, or null.
            Reset();
            while (currentIndex < Count)
            {
                if (match(current)) return current;
                currentIndex++;
                current = current.Next;
            }
            return null;
        }

        /// <summary>
        /// 移除结点
        /// </summary>
        /// <param name="item"></param>
        public void Remove(T item)
        {
            // Only the first node whose Value equals item is removed, and Equals is called on each
            // node's Value.
            DoubleLinkNode<T> node = this.Find((o) => o.Value.Equals(item));
            if (node != null)
            {
                this.Remove(node);
            }
        }

        /// <summary>
        /// 移除一个结点
        /// </summary>
        /// <param name="node"></param>
        public void Remove(DoubleLinkNode<T> node)
        {
            // The node must belong to this list: it is unlinked through its neighbours and Count
            // is decremented without any membership check. The removed node's own Next and
            // Previous are left unchanged.
            node.Previous.Next = node.Next;
            node.Next.Previous = node.Previous;
            if (node == First) First = node.Next;
            if (node == Last) Last = node.Previous;
            this.Count--;
            // With a single node, Previous and Next are the node itself, so the unlinking above
            // changes nothing and First still points at it; clearing both ends here empties the
            // list.
            if (this.Count == 0)
            {
                First = null;
                Last = null;
            }
        }

        private void Reset()
        {
            currentIndex = 0;
            current = First;
        }

        /// <summary>
        /// 工具方法，输出IEnumerable接口时，序列对象每个对象的值，以及对象的Next，和Previous
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string s = string.Empty;
            Reset();
            while (currentIndex < Count)
            {
                s += string.Format("Node:{0}   NextNode:{1}   PreviousNode:{2}\r\n", current, current.Next, current.Previous);
                currentIndex++;
                current = current.Next;
            }
            return s;
        }
        #endregion

        #region 索引
        /// <summary>
        /// 取得指定位置的结点
        /// </summary>
        /// <param name="index">指定位置</param>
        /// <returns></returns>
        public DoubleLinkNode<T> this[int index]
        {
            get
            {
                // Walks from the nearer end. With Count 10, index 7 starts at Last and steps back
                // twice, while index 3 starts at First and steps forward three times. An index at
                // or past Count ends at First, a negative index ends at Last, and an empty list
                // returns null for any index.
                if (Count - index < index)
                {
                    currentIndex = Count - 1;
                    current = Last;
                    while (currentIndex > 0)
                    {
                        if (currentIndex == index) break;
                        currentIndex--;
                        current = current.Previous;
                    }
                }
                else
                {
                    Reset();
                    while (currentIndex < Count - 1)
                    {
                        if (currentIndex == index) break;
                        currentIndex++;
                        current = current.Next;
                    }
                }
                return current;
            }
        }
        #endregion

        #region IEnumerable<T> 成员

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable 成员

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A mutation during enumeration changes Count, which alters the remaining iteration.
        /// </summary>
        private IEnumerator<T> GetEnumerator()
        {
            DoubleLinkNode<T> node = First;
            int index = 0;
            // Count is read on each step, so the walk covers Count nodes from First and stops even
            // though the ring has no end.
            while (index < Count)
            {
                yield return node.Value;
                node = node.Next;
                index++;
            }
        }

        #endregion
    }
}
