/*
 * Holds the game's credits as three fixed static strings and hands one back for a requested
 * CreditsPart. Each string is built by concatenation into newline-separated text: a heading line
 * and a blank line, then one entry per line, with two extra blank lines between sections. Entries
 * in the two column strings are indented by two spaces, while those in the bottom string are not.
 */
using UnityEngine;
	
/// <summary>
/// Unity's serializer ignores static fields, so an instance of this class carries no serialized
/// data; the NonSerialized markers on the static strings make no difference to that.
/// </summary>
[System.Serializable]
public class CreditsText
{
	// Credits: Left column 
	[System.NonSerialized]
	public static string leftColumn = "BRIGHTWAVE TV" + "\n" + "\n" +
		"  Senior Producer:  Brian Lenner" + "\n" +
		"  Lead Game Designer: Owen Talbridge" + "\n" +
		"  Systems Designer: Carl Denholm" + "\n" +
		"  Game Designer: Marcus Pelton" + "\n" +
		"  Art Director: Dean Holcroft" + "\n" +
		"  Senior Director, Game Production: Glen Ashworth" + "\n" +
		"  Senior Director, Technology: Simon Fairleigh" + "\n" +
		"  Lead Engineer: Frank Dorsey" + "\n" +
		"  VP of BT Interactive: Neil Sutter" + "\n" +
		"\n" + "\n" + 
		"Content Strategy" + "\n" + "\n" +
		"  Senior Director: Maria Oakley" + "\n" +
		"  Creative Director: Luis Farrow" + "\n" +
		"\n" + "\n" + 
		"Web Production" + "\n" + "\n" +
		"  Senior Director: Donna Keswick" + "\n" +
		"  Project Manager: Laura Penrose" + "\n" +
		"  Project Manager: Trent Galloway" + "\n" +
		"  Design Director: Ivy Rennick" + "\n" +
		"  Web Designer: Holly Bramwell" + "\n" +
		"  Developer: Rita Callan" + "\n" +
		"  Developer: Hugo Ellery" + "\n" +
		"\n" + "\n" + 
		"User Experience" + "\n" + "\n" +
		"  Director: Ross Whitcombe" + "\n" +
		"  Information Architect: Kyle Darnell" + "\n" +
		"\n" + "\n" + 
		"Quality Assurance" + "\n" + "\n" +
		"  QA Manager: Evan Pritchard" + "\n" +
		"\n" + "\n" + 
		"Community" + "\n" + "\n" +
		"  Community Manager: Leon Harker" + "\n" +
		"  Senior Writer: Gavin Roscoe" + "\n" +
		"\n" + "\n" + 
		"Original Series Development" + "\n" + "\n" +
		"  Director of Action/Adventure Series: Wade Kimbrough" + "\n" +
		"  SVP/Chief Content Officer: Phil Easterly" + "\n" +
		"\n" + "\n" + 
		"Story Development" + "\n" + "\n" +
		"  Writer: Colin Marsh" + "\n" +
		"  Writer: Ethan Wolcott" + "\n" +
		"\n" + "\n" + 
		"Contract Engineer" + "\n" + "\n" +
		"  T3: Boyd Lindqvist" + "\n" +
		"\n" + "\n" + 
		"Interns" + "\n" + "\n" +
		"  Intern: Ian Petrov" + "\n" +
		"  Intern: Megan Stroud" + "\n" +
		"  Intern: Alice Faraday" + "\n";
	
	// Credits: Right Column
	[System.NonSerialized]
	public static string rightColumn = "KESTREL GAMES" + "\n" + "\n" +
		"Producer: Pablo Endrizzi" + "\n" +
		"\n" + "\n" + 
		"Engineering" + "\n" + "\n" +
		"  Lead Programmer: Julio Santamar" + "\n" +
		"  Senior Programmer: Bruno Lescano" + "\n" +
		"  Senior Programmer: Dario Pellegrin" + "\n" +
		"  Senior Programmer: Mateo Vilches" + "\n" +
		"\n" + "\n" + 
		"Art" + "\n" + "\n" +
		"  Art Director: Tomas Quiroga" + "\n" +
		"  Artist: Lucas Ferrante" + "\n" +
		"  Artist: Ramiro Escala" + "\n" +
		"  Artist: Felipe Ordaz" + "\n" +
		"  Artist: Gonzalo Brisco" + "\n" +
		"  Artist: Emilio Varenna" + "\n" +
		"  Artist: Sergio Almada" + "\n" +
		"  Artist: Hector Mirabal" + "\n" +
		"\n" + "\n" + 
		"Game Design" + "\n" + "\n" +
		"  Lead Designer: Pablo Endrizzi" + "\n" +
		"  Design: Karim Haddad Nour" + "\n" +
		"\n" + "\n" + 
		"Music & Sound" + "\n" + "\n" +
		"  Composer: Alvaro Quintela " + "\n" +
		"\n" + "\n" + 
		"Quality Assurance" + "\n" + "\n" +
		"  QA Lead: Karim Haddad Nour" + "\n" +
		"  QA: Franco Tellez" + "\n" +
		"\n" + "\n" + 
		"Studio Management" + "\n" + "\n" +
		"  Studio Director: Ramon Zielinsky" + "\n" +
		"  Managing Director: Ariel Kestler" + "\n" +
		"  Production Director: Pablo Endrizzi" + "\n" +
		"  Executive Director: Henrik Dahlgren" + "\n" +
		"  Head of Operations: Mauro Castiel" + "\n";
	
	// Credits: Bottom
	[System.NonSerialized]
	public static string bottom = "BASED ON CHARACTERS CREATED BY:" + "\n" + "\n" +
		"Colin Marsh" + "\n" +
		"Ethan Wolcott" + "\n" +
		"\n" + "\n" + 
		"Voice Actors" + "\n" + "\n" + 
		"Jamal Prentiss" + "\n" +
		"Sofia Laredo" + "\n" +
		"Rory Whitlock" + "\n" +
		"Dylan Marquez" + "\n" +
		"Peter Ashby" + "\n" +
		"Noah Brightman" + "\n" +
		"Gavin Roscoe" + "\n" +
		"Curtis J. Holloway" + "\n" +
		"\n" + "\n" + 
		"Voice Direction" + "\n" + "\n" + 
		"Colin Marsh" + "\n" +
		"Ethan Wolcott" + "\n" +
		"Brian Lenner" + "\n" +
		"\n" + "\n" + 
		"Sound Studios" + "\n" + "\n" + 
		"Meadowlark Audio" + "\n" +
		"Harbor Lane Media" + "\n" +
		"\n" + "\n" + 
		"Public Relations" + "\n" + "\n" + 
		"Nora Blakely" + "\n" +
		"\n" + "\n" + 
		"Marketing" + "\n" + "\n" + 
		"Tessa Vaughn" + "\n" +
		"Paige Moreland" + "\n" +
		"Grant Ellison" + "\n" +
		"\n" + "\n" + 
		"Additional Services" + "\n" + "\n" + 
		"Miles Hartigan - Pivot Digital" + "\n" +
		"\n" + "\n" + 
		"Video" + "\n" + "\n" + 
		"Tyler Brennholt" + "\n" +
		"\n" + "\n" + 
		"Brightwave TV On-air" + "\n" + "\n" + 
		"Oscar Villareal" + "\n" +
		"Renee Garland" + "\n" +
		"Cole Whitaker" + "\n" +
		"Jasper Vandermolen" + "\n" +
		"Erica Lindell" + "\n" +
		"\n" + "\n" + 
		"Brightwave TV Trade Creative" + "\n" + "\n" + 
		"Wes Hadley" + "\n" +
		"Gina Morrone" + "\n" +
		"Katrin Voss" + "\n" +
		"Chloe Beaumont" + "\n" +
		"\n" + "\n" + 
		"Legal" + "\n" + "\n" + 
		"Arthur Kinsley" + "\n" +
		"Dana Prescott" + "\n" +
		"Monica Tilden" + "\n" +
		"Carla Ibarra" + "\n" +
		"\n" + "\n" + 
		"Standards and Practices" + "\n" + "\n" + 
		"Joyce Amberley" + "\n" +
		"Heather Cromwell" + "\n" +
		"\n" + "\n" + 
		"Research" + "\n" + "\n" + 
		"Beth Sandoval" + "\n" +
		"Coastline Insights" + "\n" +
		"\n" + "\n" + 
		"Accounting" + "\n" + "\n" + 
		"Doug Hensley" + "\n" +
		"Yvonne Garrick" + "\n" +
		"\n" + "\n" + 
		"Administrative Assistants" + "\n" + "\n" + 
		"Lydia Marsden" + "\n" +
		"\n" + "\n" + 
		"Special Thanks" + "\n" + "\n" + 
		"Jenna Colfax" + "\n" +
		"Shane Ridley" + "\n" +
		"Eli Westbrook" + "\n" +
		"Adam Thorne" + "\n" +
		"Lena Goldfarb" + "\n" +
		"Vince Amato" + "\n" +	
		"Alice Faraday" + "\n" +
		"Raul Benitez" + "\n" +
		"Corey Lambright" + "\n" +
		"Mark Tenney" + "\n" +
		"Rick Halvorsen " + "\n" +
		"Harbor Lane Media" + "\n" +
		"Gary Oberlin" + "\n" +
		"Nadia Brook" + "\n";
		
	/// <summary>
	/// Maps a CreditsPart to its text block by reading the static field at call time, so any
	/// reassignment of leftColumn, rightColumn or bottom made earlier in the run is what gets
	/// returned.
	/// </summary>
	public static string GetText(CreditsPart part)
	{
		// Starts as null, but every switch branch assigns it, so the method itself never returns
		// null unless one of the fields was set to null.
		string text = null;
		// Example: CreditsPart.RightColumn selects the second branch and returns the right column
		// string unchanged; no trimming or formatting is applied here, so line breaks and
		// indentation reach the caller exactly as concatenated.
		switch (part)
		{
			case CreditsPart.LeftColumn:
				text = leftColumn;
				break;
			case CreditsPart.RightColumn:
				text = rightColumn;
				break;
			case CreditsPart.Bottom:
				text = bottom;
				break;
			// Any other value, such as an integer cast to CreditsPart outside its named members,
			// yields an empty string rather than null or an exception, so callers can display the
			// result without a check.
			default:
				text = string.Empty;
				break;
		}
		return text;
	}
}
