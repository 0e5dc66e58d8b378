/*
 * Holds one value of any type whose Content can be read and replaced through a shared reference.
 */
namespace DorveRix.ZaldaTor.Utils
{
    public class ObjectContainer<T>
    {
        private T _content;

        public T Content
        {
            get { return _content; }
            set { _content = value; }
        }	

        public ObjectContainer(T content) 
        {
            _content = content;
        }
    }
}
