/*
 * Stores one memory module's model and capacity, with the capacity rounded to an int.
 */
using System;

namespace IxtaZo.Management
{
    public class MemoryItem
    {
        public MemoryItem(string model,double capacity)
        {
            Model = model;
            // Convert.ToInt32 rounds half to even: 7.6 gives 8, 2.5 gives 2, and 3.5 gives 4.
            Capacity = Convert.ToInt32(capacity);
        }
        public int Capacity
        {
            get { return capacity; }
            set { capacity = value; }
        }

        public string Model
        {
            get { return model; }
            set { model = value; }
        }
        private int capacity;
        private string model;
    }
}
