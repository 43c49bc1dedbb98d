/*
 * Wraps a generic enumerator over string-keyed JsonData pairs so callers can walk it through the
 * non-generic IDictionaryEnumerator interface. Every member forwards to the wrapped enumerator, so
 * its position, MoveNext and Reset behaviour all belong to that enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace LitJson {

   internal class OrderedDictionaryEnumerator :
     IEnumerator, IDictionaryEnumerator {

       IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;

       public System.Object Current {
           get { return this.Entry; }
       }

       public DictionaryEntry Entry {
           get {
               // A new DictionaryEntry is built on each read, and Current hands back this same
               // value boxed.
               KeyValuePair<string, JsonData> curr = list_enumerator.Current;
               return new DictionaryEntry (curr.Key, curr.Value);
           }
       }

       public System.Object Key {
           get { return list_enumerator.Current.Key; }
       }

       public System.Object Value {
           get { return list_enumerator.Current.Value; }
       }


       public OrderedDictionaryEnumerator (
          IEnumerator<KeyValuePair<string, JsonData>> enumerator) {
           list_enumerator = enumerator;
       }

       public bool MoveNext () {
           return list_enumerator.MoveNext ();
       }

       public void Reset () {
           list_enumerator.Reset ();
       }
   }
}
