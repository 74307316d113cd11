; Stand-in for shar-makai's normal AI (ai1)
