/*
 * Wraps a generic object queue so callers add items with setQueue and take them back in first-in,
 * first-out order with getQueue.
 */
using System.Collections.Generic;

namespace Dorrarex.jalvotra.BLL
{
    internal class Queue
    {
        private Queue<object> list = new Queue<object>();

        public Queue() { }

        // 入队
        public void setQueue(object obj)
        {
            list.Enqueue(obj);
        }

        // 出队
        public object getQueue()
        {
            return list.Dequeue();
        }
    }
}
