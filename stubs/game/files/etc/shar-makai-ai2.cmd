; Stand-in for shar-makai's hard AI (ai2)
