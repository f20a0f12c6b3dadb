/*
 * Carries an event as a type string plus an optional target object and a Hashtable of parameters,
 * each a plain read-write field exposed through a property.
 */
namespace Game.Network
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class BaseEvent
    {
        protected string type;
        protected object target;
        protected Hashtable arguments;

        public BaseEvent(string type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Only the type carries over: the copy starts with a null Target and null Params, so
        /// callers must set them again.
        /// </summary>
        public BaseEvent Clone()
        {
            return new BaseEvent(this.type);
        }

        public object Target
        {
            get
            {
                return this.target;
            }
            set
            {
                this.target = value;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        public Hashtable Params
        {
            get
            {
                return this.arguments;
            }
            set
            {
                this.arguments = value;
            }
        }
    }
}
