; Stand-in for peketo's hard AI (ai2)
