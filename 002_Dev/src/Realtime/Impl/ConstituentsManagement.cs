using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Common.Logging;

namespace  CyvaVio.Desktop.SDK.DataAccess.Realtime.Impl
{
	/// <summary>
	/// This classes holds chaid constitunets as a list. and has function for updating this list according
	/// to the chain chunk.
	/// </summary>
	internal class ConstituentsManagement
	{
		private readonly IList<string> chainConstituents;
		private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

		public ConstituentsManagement()
			: this(new List<string>())
		{
		}

		public ConstituentsManagement(IEnumerable<string> chainConstituents)
		{
			this.chainConstituents = chainConstituents.ToList();
		}

		public IEnumerable<string> ChainConstituents
		{ 
			get { return chainConstituents; }
		}

		public void UpdateConstituents(ChainChunk chainChunk, out HashSet<string> ricsToAdd, out HashSet<string> ricsToRemove)
		{
			ricsToAdd = new HashSet<string>();
			ricsToRemove = new HashSet<string>();

			if (chainChunk == null)
				return;
		  
			foreach (var update in chainChunk.Updates)
			{
                var capturedUpdate = update;
				Logger.Trace(CultureInfo.InvariantCulture, m => m("Constituent add new Constituent Position={0}. Ric={1}, Type:{2} constituents size={3}, already in:{4}", capturedUpdate.Position, capturedUpdate.Ric, capturedUpdate.UpdateType, chainConstituents.Count, chainConstituents.Contains(capturedUpdate.Ric)));

				switch(update.UpdateType)
				{
					case UpdateType.Added:
						ricsToAdd.Add(update.Ric);
						chainConstituents.Insert(update.Position, update.Ric);
						break;
					case UpdateType.Removed:
					{
						ricsToRemove.Add(update.Ric);
						chainConstituents.RemoveAt(update.Position);
						break;
					}
					case UpdateType.Changed:
						ricsToAdd.Add(update.Ric);
						ricsToRemove.Add(chainConstituents[update.Position]);
						chainConstituents.RemoveAt(update.Position);
						chainConstituents.Insert(update.Position, update.Ric);
						break;
					default:
						throw new InvalidEnumArgumentException("chainChunk", (int)update.UpdateType, typeof(UpdateType));
				}
			}

			//In some cases Versions are updated in both ricsToAdd and ricsToRemove.
			//In other cases a Version is updated without changing it.
			//in both cases we can remove Versions from the RicsToRemove list.
			{
				var ricsToAddArray = ricsToAdd.ToArray();
				ricsToAdd.ExceptWith(ricsToRemove);
				ricsToRemove.ExceptWith(ricsToAddArray);
			}
		}

	}
}
