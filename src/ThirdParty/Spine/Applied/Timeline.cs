/*
 * Contract for Spine timelines that apply to a skeleton between a last time and a current time,
 * adding events to a list and weighting by alpha.
 */
using System.Collections.Generic;

namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> events, float alpha);
	}
}
