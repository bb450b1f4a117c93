/*
 * Lets scripts hold instances of classes described by CClassInfo and reach their fields, methods,
 * properties and constructors through reflection. AddObject or ShortAdd registers an SWrapObject
 * with a null Object under a lowercase name. A later constructor call through Property creates the
 * instance, records its name in htShemotAzamim, and has HosefErua hook the events that have
 * matching subs. YazeEreh turns script expressions into arguments of the required type. KabelEreh
 * turns results back into strings and leaves the raw object in CRunner.returnObject. Events raised
 * on a thread other than CRunner.tdRunning are passed to the UI thread through mainForm.Invoke,
 * with the sender carried in eventObject.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using Dbasic.Other;


namespace Dbasic.Controls {
    public class CObject : CControls {
        /// <summary>
        /// Holds the event sender while MetapelEruim hands it across Invoke to MetapelEruim2, which
        /// reads it and sets it back to null.
        /// </summary>
        private object eventObject = null;
        private EventHandler doMethod;
        /// <summary>
        /// Maps each created instance to its script name so that event handlers can build the sub
        /// key. It is created at the first constructor call.
        /// </summary>
        public Hashtable htShemotAzamim;

        public CObject(CRunner CRunner) : base(CRunner){
            doMethod = new EventHandler(MetapelEruim2);
        }
        
        /// <summary>
        /// Lookup order is fields, then methods, properties, constructors, and finally "dispose". A
        /// word found in an earlier table wins, and a word found in none throws "Invalid
        /// property.".
        /// </summary>
        protected override MethodReturn Property(string name, Place place, bool hasama, ref Locals locals) {
            SWrapObject wo = (SWrapObject)((WrapControl)CRunner.htControls[name]).control;
            object o = wo.Object;
            CClassInfo ci = wo.ClassInfo;

            place.WordI++;
            string parameter = CRunner.nextWord(true, ref place).Value;

            // Until a constructor has run, Object is null and only words beginning with "new"
            // pass. For example, "new" and "new2" are allowed, but "count" goes to ThrowError.
            if (o == null)
                if (parameter.Length < 3 || parameter.Substring(0, 3) != "new")
                    CRunner.ThrowError("Object must first be created using New method.", place.LineI);

			//שדה
            if (ci.htFields.Contains(parameter)) {
                FieldInfo fi = (FieldInfo)ci.htFields[parameter];

                if (hasama) {
                    place.WordI++;
                    // The value expression is converted by YazeEreh to the field's type before
                    // FieldInfo.SetValue stores it.
                    fi.SetValue(o, YazeEreh(fi.FieldType, ref place, out RunReturn rr, ref locals));
                    place = rr.place;
                    return new MethodReturn(place);
                }
                return new MethodReturn(place, KabelEreh(fi.GetValue(o)), 0);
            }
            
			//שיטה
			if (ci.htMethods.Contains(parameter)) {
				SMethodInfo smi = (SMethodInfo)ci.htMethods[parameter];
                MethodInfo m = smi.methodInfo;
                object[] parms = null;

				// Arguments are read in the order of alParameters, one expression each, stepping
				// over one word after each. A method without parameters is invoked with null
				// arguments.
				if (smi.alParameters.Count > 0) {
					place.WordI++;
					parms = new object[smi.alParameters.Count];

					for (int i = 0; i < smi.alParameters.Count; i++) {
						Type type = (Type)smi.alParameters[i];
						parms[i] = YazeEreh(type, ref place, out RunReturn rr, ref locals);
						place = rr.place;
						place.WordI++;
					}
				}
				object rt = m.Invoke(o, parms);
				string vString;
				// A null result, including one from a void method, gives "" without calling
				// KabelEreh, so returnObject keeps its earlier value.
				if ( rt != null )
					vString = KabelEreh(rt);
				else 
					vString = "";

                return new MethodReturn(place, vString, 0);
			}


			//מאפיין
            if (ci.htProperties.Contains(parameter)) {
                PropertyInfo pi = (PropertyInfo)ci.htProperties[parameter];

                if (hasama) {
                    place.WordI++;
                    pi.SetValue(o, YazeEreh(pi.PropertyType, ref place, out RunReturn rr, ref locals), null);
                    place = rr.place;
                    return new MethodReturn(place);
                }
                return new MethodReturn(place, KabelEreh(pi.GetValue(o, null)), 0);
            }

			//בנאי
			if (ci.htConstructors.Contains(parameter)) {
				// Constructor keys come from htConstructors, so different names in the script can
				// select different overloads.
				SConstructInfo sci = (SConstructInfo)ci.htConstructors[parameter];
                ConstructorInfo cf = sci.constructInfo;
                object[] parms = null;

				if (sci.alParameters.Count > 0) {
					place.WordI++;
					parms = new object[sci.alParameters.Count];

					for (int i = 0; i < sci.alParameters.Count; i++) {
						Type type = (Type)sci.alParameters[i];
						parms[i] = YazeEreh(type, ref place, out RunReturn rr, ref locals);
						place = rr.place;
						place.WordI++;
					}
				}

				o = cf.Invoke(parms);
                wo.Object = o;

                // The wrapper holding the new instance is written back into the WrapControl and
                // htControls under the same name.
                WrapControl wrap = (WrapControl)CRunner.htControls[name];
				wrap.control = wo;
				CRunner.htControls[name] = wrap;

                if (htShemotAzamim == null)
                    htShemotAzamim = new Hashtable();
                htShemotAzamim[o] = name;

				// Called after the name is recorded in htShemotAzamim, because the handlers it
				// attaches look the name up there.
				HosefErua(name, ci, o);
			}
				//Finalize
			else if (parameter == "dispose") {
				// Dispose is called only on IDisposable instances; after removal from both tables,
				// the script name no longer resolves.
				if (o != null && o is IDisposable)
					((IDisposable)o).Dispose();
			
				htShemotAzamim.Remove(o);
				CRunner.htControls.Remove(name);
			}
			else
				throw new Exception("Invalid property.");

			return new MethodReturn(place);
		}

		/// <summary>
		/// Chooses how to evaluate an argument by its target type. string, char and bool come from
		/// the string result; for example "True" becomes true and "x" becomes 'x'. Other primitives
		/// come from vDouble through Convert.ChangeType, which rounds to even, so 3.7 becomes 4 and
		/// 2.5 becomes 2 for an int.
		/// </summary>
		private object YazeEreh(Type t, ref Place place, out RunReturn rr, ref Locals locals) {
			object ret;
			if (t == typeof(string) || t == typeof(char) || t == typeof(bool)) {
                rr = CRunner.RunCode(place, true, true, ref locals);
				ret = Convert.ChangeType(rr.vString, t, CRunner.cul);
			}
			else if (t == typeof(IntPtr)) {
                rr = CRunner.RunCode(place, false, true, ref locals);
				ret = new IntPtr((int)rr.vDouble);
			}
			else if (t.IsPrimitive) {
                rr = CRunner.RunCode(place, false, true, ref locals);
				ret = Convert.ChangeType(rr.vDouble, t, CRunner.cul);
			}
            
            else if (typeof(System.Windows.Forms.Control).IsAssignableFrom(t) || t == typeof(ArrayList)) {
                rr = CRunner.RunCode(place, true, true, ref locals);
                rr.vString = rr.vString.ToLower(CRunner.cul);
                string currentPage = ((Line)CRunner.lines[place.LineI]).page.nameToLower;

                string s = CRunner.FixRuntimeControlName(rr.vString, currentPage);

                if (CRunner.htControls.Contains(s))
                    ret = ((WrapControl)CRunner.htControls[s]).control;
                else
                    ret = CRunner.returnObject;
            }
            
            else if (t == typeof(Color)) {
                rr = CRunner.RunCode(place, false, true, ref locals);
                ret = Color.FromArgb((int)(long)rr.vDouble);
            }
			
            else if (typeof(System.IO.Stream).IsAssignableFrom(t)) {
                // A word naming an entry in htStreams is used directly and one word is consumed;
                // rr is built by hand because RunCode doesn't run.
                string name = CRunner.nextWord(false, ref place).Value.ToLower(CRunner.cul);
				
                if (CRunner.htStreams.Contains(name)) {
                    place.WordI++;
                    rr = new RunReturn(place, "", 0, new Word(Word.SugMila.noMeaning, "", 0, 0));
                    ret = CRunner.htStreams[name];
                }
				else {
                    rr = CRunner.RunCode(place, true, true, ref locals);
                    ret = CRunner.returnObject;
                };
			}
			else {
                // For any other type, the expression is evaluated only for its side effect, and
                // the object left in CRunner.returnObject is passed on.
                rr = CRunner.RunCode(place, true, true, ref locals);
                ret = CRunner.returnObject;
            }


			return ret;
		}

		/// <summary>
		/// Always stores the raw result in CRunner.returnObject (null for null) so a later YazeEreh
		/// can pass it back. Primitives and strings become culture strings, with bools lowercased
		/// ("True" becomes "true"). Arrays become "Array", images "~~", a Color its ARGB integer as
		/// text, and anything else "".
		/// </summary>
		private string KabelEreh(object rt) {
			if (rt == null) {
				CRunner.returnObject = null;
				return "";
			};

			Type type = rt.GetType();
			CRunner.returnObject = rt;

			string vString;
			if (type.IsPrimitive || type == typeof(string)) {
				if (type == typeof(IntPtr))
					vString = ((IntPtr)rt).ToString();
				else
					vString = (string)Convert.ChangeType(rt, typeof(string), CRunner.cul);
				if (type == typeof(bool))
					vString = vString.ToLower(CRunner.cul);
			}
			else if (type.IsArray)
				vString = "Array";
			
            else if (typeof(System.Drawing.Image).IsAssignableFrom(type))
                vString = "~~";
            
            else if  (type == typeof(Color)) {
				Color c = (Color)Convert.ChangeType(rt, typeof(Color), CRunner.cul);
				vString = c.ToArgb().ToString(CRunner.cul);
			}
			else
				vString = "";
			return vString;
		}
		
		/// <summary>
		/// The instance must already exist. The named event from htEvents gets MetapelEruim, and an
		/// unknown event name throws.
		/// </summary>
		public override void AddRunTimeEvent(object sender, string eventName) {

			SWrapObject wrap = (SWrapObject)sender;

			object o = wrap.Object;
			if (o == null) 
				throw new Exception("Object must first be created using New method.");

			CClassInfo ci = wrap.ClassInfo;

			if (ci.htEvents.Contains(eventName)) {
				EventInfo ei = (EventInfo)ci.htEvents[eventName];
				
                Delegate m = new EventHandler(MetapelEruim);

				ei.AddEventHandler(o, m);
				return;
			}
			
			throw new Exception("Event does not exist in object.");
		}

		/// <summary>
		/// Runs on the UI thread through mainForm.Invoke. It takes the pending sender from
		/// eventObject and clears the field.
		/// </summary>
		private void MetapelEruim2(object sender, EventArgs e) {
			//This sub called in UI thread.
			object[] arr = (object[])eventObject;
			eventObject = null;
			
			// The sender is read as an object array. Its first item is the instance key into
			// htShemotAzamim, and its second is the event name, which is lowercased to build the
			// name plus "_" plus event sub key.
			string name = (string)htShemotAzamim[arr[0]];
			Place place = (Place)CRunner.htSubs[name + "_" + ((string)arr[1]).ToLower(CRunner.cul)];
			Hashtable senderEvents = new Hashtable();
			senderEvents.Add("sender", name);
			CRunner.StartSub(place, senderEvents);
		}

        private void MetapelEruim(object sender, EventArgs e) {
			// Off the running thread, the sender is stored and Invoke runs doMethod synchronously;
			// holding the lock across Invoke keeps a second event from overwriting eventObject
			// meanwhile.
			if (CRunner.tdRunning != System.Threading.Thread.CurrentThread) {
				lock (this) {
					eventObject = sender;
					CRunner.mainForm.Invoke(doMethod);
				}
				return;
			}

			object[] arr = (object[])sender;
			
			string name = (string)htShemotAzamim[arr[0]];
			Place place = (Place)CRunner.htSubs[name + "_" + ((string)arr[1]).ToLower(CRunner.cul)];
			Hashtable senderEvents = new Hashtable();
			senderEvents.Add("sender", name);
			CRunner.StartSub(place, senderEvents);
		}

		/// <summary>
		/// Attaches MetapelEruim only to events of the class that have a sub named with the
		/// object's name, "_" and the lowercased event name.
		/// </summary>
		private void HosefErua(string name, CClassInfo ci, object o) {
			foreach (DictionaryEntry kvp in ci.htEvents) {
				EventInfo ei = (EventInfo)kvp.Value;

				string s = ei.Name.ToLower(CRunner.cul);
				if (CRunner.htSubs.Contains(name + "_" + s)) {
					Delegate m = new EventHandler(MetapelEruim);
					ei.AddEventHandler(o, m);
				}
			}
		}

		/// <summary>
		/// Reads the object name and then the class name, stepping over one word after each. The
		/// class must exist in htClassInfo, and the wrapper is registered with no instance until a
		/// constructor is called.
		/// </summary>
		public MethodReturn AddObject(Place place, ref Locals locals) {
			place.WordI++;
            RunReturn rr = CRunner.RunCode(place, true, true, ref locals);
            string name = rr.vString.ToLower(CRunner.cul);
			place = rr.place;

			place.WordI += 1;
            rr = CRunner.RunCode(place, true, true, ref locals);
			place = rr.place;
			
			place.WordI += 1;
			if (!CRunner.htClassInfo.Contains(rr.vString.ToLower(CRunner.cul)))
				CRunner.ThrowError("Class name does not exist.", place.LineI);

            CClassInfo ci = (CClassInfo)CRunner.htClassInfo[rr.vString.ToLower(CRunner.cul)];
			SWrapObject wo = new SWrapObject();
			wo.ClassInfo = ci;
			wo.Object = null;

			CRunner.htControls.Add(name, new WrapControl(wo, this));

			return new MethodReturn(place);
		}

		public override void ShortAdd(string s) {
			// s has the form name:classname, split at the first colon; for example "obj1:MyClass"
			// gives "obj1" and "myclass".
			int i = s.IndexOf(':');
			string name = s.Substring(0, i).ToLower(CRunner.cul);
			string className = s.Substring(i + 1).ToLower(CRunner.cul);

			CClassInfo ci = (CClassInfo)CRunner.htClassInfo[className];
			SWrapObject wo = new SWrapObject();
			wo.ClassInfo = ci;
			wo.Object = null;
			CRunner.htControls.Add(name, new WrapControl(wo, this));
		}
   }
}
